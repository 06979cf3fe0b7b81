// Stand-ins for the third-party plugins the game was shipped without, written from their callers.
using System.Collections.Generic;
using UnityEngine;

// Stands in for iTweenPath (iTween's visual path editor): the path's nodes, as the editor keeps them.
public class iTweenPath : MonoBehaviour
{
    public List<Vector3> nodes = new List<Vector3>();

    // The editor keeps nodeCount equal to nodes.Count.
    public int nodeCount { get { return nodes.Count; } }
}

// Stands in for Particle2DSystem (a 2D particle plugin): the game only holds a reference to it.
public class Particle2DSystem : MonoBehaviour
{
}

// Stands in for Particle2DUGUI (a UGUI particle plugin): the game only calls Play; nothing is drawn.
public class Particle2DUGUI : MonoBehaviour
{
    public void Play()
    {
    }
}

namespace Bone2D
{
    // Stands in for Bone2D's Armature (a skeletal animation plugin): the game only moves its transform.
    public class Armature : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    // Stands in for PageView (a paged scroll view plugin) as its page-change callback reads it:
    // pages count from 0 and totalPage is the last page's index, so currentPage == totalPage on the last page.
    public class PageView : MonoBehaviour
    {
        public int currentPage;
        public int totalPage;
    }
}
