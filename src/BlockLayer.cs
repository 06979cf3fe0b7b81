/*
 * Keeps a static stack of spawned blocking layers: Show instantiates a prefab loaded from
 * Resources, each instance's Awake pushes itself, and Remove pops and destroys the newest one, so
 * Show and Remove pair up last-in first-out.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockLayer : MonoBehaviour
{
    private static List<BlockLayer> blocks = new List<BlockLayer>();

    private void Awake()
    {
        blocks.Add(this);
    }

    /// <summary>
    /// 创建阻挡层
    /// </summary>
    public static void Show(string name = "BlockLayer2")
    {
        GameObject.Instantiate(Resources.Load<BlockLayer>(name));
    }

    /// <summary>
    /// 删除阻挡层
    /// </summary>
    /// <param name="delay"></param>
    public static void Remove(float delay = 0)
    {
        // With an empty stack Remove does nothing; a positive delay only postpones the destroy,
        // while the entry leaves the list at once.
        if (blocks.Count > 0)
        {
            BlockLayer block = blocks[blocks.Count - 1];
            blocks.RemoveAt(blocks.Count - 1);
            // 移除
            if (delay > 0)
                GameObject.Destroy(block.gameObject, delay);
            else
                GameObject.Destroy(block.gameObject);
        }
    }

}
