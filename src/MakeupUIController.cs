/*
 * Runs the makeup screen's UI. Init sets the menu buttons for the game mode, loads the default
 * brow and eyelash textures, creates the per-subject icon bars and wires their buttons. A shared
 * second bar slides in to show one icon set at a time. An icon click turns the button's name into
 * a style index, records it in GameState and loads the matching texture into that tool's
 * MakeupTool. m_curBarShowing is shared by the show and hide paths, and five flags in
 * m_itemFinishs decide when the level is done.
 */
using UnityEngine ;
using System.Collections ;
using System.Collections.Generic ;
using DG.Tweening ;
using UnityEngine.UI ;

/// <summary>
/// Scene controller for the makeup step; Start caches tool positions, and Init must run before the
/// brow, eyelash, eyeshadow and facepaint icon clicks can arrive, since it creates those bars.
/// </summary>
public class MakeupUIController : BaseView {
	public MenuListController m_menuList = null ;
	public Transform m_bench = null ;
	public Transform m_secondBar = null ;
	/// <summary>
	/// Holds at most one icon bar at a time; ClearSecondBarContent moves its first child back out
	/// before a new bar is parented here.
	/// </summary>
	public RectTransform secondContent = null ;
	
	/// <summary>
	/// The private bars stay null until Init instantiates them from Resources prefabs; the public
	/// ones are assigned on the component instead.
	/// </summary>
	private RectTransform m_browIcons = null ;
	public RectTransform m_eyeIcons = null ;
	private RectTransform m_eyelashIcons = null ;
	private RectTransform m_eyeshadowIcons = null ;
	public RectTransform m_blushIcons = null ;
	private RectTransform m_facepaintIcons = null ;
	public RectTransform m_lipIcons ;
	public RectTransform m_lipColorfulIcons ;
	
	/// <summary>
	/// Shown by OnMakeupBenchItemClick for bench items 3 and 5.
	/// </summary>
	public RectTransform m_Lv4BlushIcons = null ;
	public RectTransform m_Lv4FacePaintIcons = null ;
	
	[Header("Tool")]
	public Transform m_browTool = null ;
	public Transform m_eyelashTool = null ;
	public Transform m_eyeshadowTool = null ;
	public Transform m_blushTool = null ;
	public Transform m_facepaintTool = null ;
	public Transform m_posToolUsing = null ;
	public Transform m_lipTool = null ;
	public Transform m_lipColorfulTool = null ;

	/// <summary>
	/// Captured from the tools' local positions in Start.
	/// </summary>
	private Vector3 m_browToolOriginPos ;
	private Vector3 m_blushToolOriginPos ;
	private Vector3 m_facepaintToolOriginPos ;
	
	public ToolBench m_toolBench = null ;
	
	/// <summary>
	/// One flag per bench item, indices 0 to 4; when all five are true the level counts as done.
	/// </summary>
	public bool[] m_itemFinishs = new bool[5] ;
	
	/// <summary>
	/// Keeps the level-finish particle to a single play even though the completion callback can run
	/// again.
	/// </summary>
	bool m_hadPlayLevelParticleDone = false ;

	bool m_hadPlayBlushVoice = false ;
	bool m_hadPlayFacePaintVoice = false ;

	/// <summary>
	/// Runs before the first frame; the brow, blush and facepaint tool references must be assigned
	/// or this throws.
	/// </summary>
	void Start(){
		m_browToolOriginPos = m_browTool.localPosition ;
		m_blushToolOriginPos = m_blushTool.localPosition ;
		m_facepaintToolOriginPos = m_facepaintTool.localPosition ;
	}

	public void Init(){
		
		// menu btn
		switch( GameState.Instance.GetMode() ){
			case GameState.Mode.Free:{
				m_menuList.ShowFinishBtn( true ) ;
			}break ;
			case GameState.Mode.Level:{
				m_menuList.ShowBackBtn( true ) ;
				m_menuList.ShowFinishBtn( false ) ;
			}break ;
		}
		
		// init makeup
		int index ;

		// The default brow is style 1, so for subject string S the path is
		// "Makeup/eyebrow/S/1.png"; the index is recorded in GameState before the texture arrives.
		index = 1 ;
		string spritePath  = "Makeup/eyebrow/"+ GameState.Instance.GetSubjectStr() + "/" + index.ToString() + ".png" ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_eyebrow , index ) ;
		StartCoroutine( LoadTexture( spritePath , ( obj )=>{
			m_browTool.GetComponent<MakeupTool>().sourceTex = obj ;
		}) ) ;


		index = 1 ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_eyelash , index ) ;
		spritePath = "Makeup/eyelash/" + GameState.Instance.GetSubjectStr() + "/" + index.ToString() + ".png" ;
		StartCoroutine( LoadTexture( spritePath , ( obj )=>{
			m_eyelashTool.GetComponent<MakeupTool>().sourceTex = obj ;
		}) ) ;
		
		// set icons
		string prefabName ;
		prefabName = "BrowIcons_" + GameState.Instance.GetSubjectChar() ;
		// Prefab names end with the subject character, so each subject has its own set of brow
		// icons.
		RectTransform browIcons = GameObject.Instantiate( Resources.Load<RectTransform>( prefabName ) ) ;
		if( browIcons ){
			browIcons.SetParent( this.transform ) ;
			// The bar is parked to the right at x 1270 until ShowSecondBar moves it under
			// secondContent.
			browIcons.localPosition = new Vector3( 1270 , 0 , 0 ) ;
			browIcons.localScale = Vector3.one ;
			browIcons.name = "BrowIcons" ;
			m_browIcons = browIcons ;
			ToolIconButton[] tibs = m_browIcons.GetComponentsInChildren<ToolIconButton>() ;
			for( int i = 0 ; i < tibs.Length ; i ++ ){
				// Copying to a loop-local gives each listener its own button; capturing tibs[i]
				// directly would see the shared loop variable after the loop ends.
				ToolIconButton iBtn = tibs[i] ;
				iBtn.onClickEvent.AddListener( ()=>{ OnBrowClick( iBtn.transform ) ; }) ;
			}
		}
		
		prefabName = "EyelashIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform eyelashIcons = GameObject.Instantiate( Resources.Load<RectTransform>( prefabName ) ) ;
		if( eyelashIcons ){
			eyelashIcons.SetParent( this.transform ) ;
			eyelashIcons.localPosition = new Vector3( 1270 , 0 , 0 ) ;
			eyelashIcons.localScale = Vector3.one ;
			eyelashIcons.name = "EyelashIcons" ;
			m_eyelashIcons= eyelashIcons ;
			ToolIconButton[] tibs = m_eyelashIcons.GetComponentsInChildren<ToolIconButton>() ;
			for( int i = 0 ; i < tibs.Length ; i ++ ){
				ToolIconButton iBtn = tibs[i] ;
				iBtn.onClickEvent.AddListener( ()=>{ OnEyeLashClick( iBtn.transform ) ; }) ;
			}
		}
		
		prefabName = "EyeshadowIcons_" + GameState.Instance.GetSubjectChar() ;
		RectTransform eyeshadowIcons = GameObject.Instantiate( Resources.Load<RectTransform>( prefabName ) ) ;
		if( eyeshadowIcons ){
			eyeshadowIcons.SetParent( this.transform ) ;
			eyeshadowIcons.localPosition = new Vector3( 1270 , 0 , 0 ) ;
			eyeshadowIcons.localScale = Vector3.one ;
			eyeshadowIcons.name = "EyeshadowIcons" ;
			m_eyeshadowIcons= eyeshadowIcons ;
			ToolIconButton[] tibs = m_eyeshadowIcons.GetComponentsInChildren<ToolIconButton>() ;
			for( int i = 0 ; i < tibs.Length ; i ++ ){
				ToolIconButton iBtn = tibs[i] ;
				iBtn.onClickEvent.AddListener( ()=>{ OnEyeShadowClick( iBtn.transform ) ; }) ;
			}
		}
		
		prefabName = "FacepaintIcons_" + GameState.Instance.GetSubjectChar() ;
		RectTransform facepaintIcons = GameObject.Instantiate( Resources.Load<RectTransform>( prefabName ) ) ;
		if( facepaintIcons ){
			facepaintIcons.SetParent( this.transform ) ;
			facepaintIcons.localPosition = new Vector3( 1270 , 0 , 0 ) ;
			facepaintIcons.localScale = Vector3.one ;
			facepaintIcons.name = "FacepaintIcons" ;
			m_facepaintIcons = facepaintIcons ;
			ToolIconButton[] tibs = m_facepaintIcons.GetComponentsInChildren<ToolIconButton>() ;
			for( int i = 0 ; i < tibs.Length ; i ++ ){
				ToolIconButton iBtn = tibs[i] ;
				iBtn.onClickEvent.AddListener( ()=>{ OnFacepaintClick( iBtn.transform ) ; }) ;
			}
		}
	}

	/// <summary>
	/// Captures the finished design as a texture and hands it to the grade popup for display.
	/// </summary>
	public void OnFinish(){
		GameAudio.Instance.PlayNextButton() ;
		Texture2D tex = MakeupManager.Instance.viewController.CaptureDesign() ;
		GradePopupController gpc = BasePopUp.Show<GradePopupController>( "GradePopup" ) ;
		gpc.m_customTexture = tex ;
	}
	
	/// <summary>
	/// Saves the current makeup before the Dressup scene loads, so the choice carries over.
	/// </summary>
	public void OnNextBtnClick(){
		GameAudio.Instance.PlayNextButton() ;
		MakeupManager.Instance.viewController.Save() ;
		Loading.Create("Dressup" , 0.5f ) ;
	}
	
	/// <summary>
	/// Saves, then sets the flag that tells the hair screen it was entered from makeup, before
	/// loading it.
	/// </summary>
	public void OnPreBtnClick(){
		GameAudio.Instance.PlayNextButton() ;
		MakeupManager.Instance.viewController.Save() ;
		HairManager.isMakeupEnter = true ;
		Loading.Create("Hair" , 0.5f ) ;
	}
	
	// bench
	public void OnChangePage( PageView pageView ){
		GameAudio.Instance.PlayBenchChangePage() ;
		
		HideSecondBar( ) ;
		if(pageView.currentPage == pageView.totalPage){
			m_menuList.ShowNextBtn(true);
		}else{
			m_menuList.ShowNextBtn(false);
		}
	}
	
	/// <summary>
	/// Out-of-range indices are ignored and repeats are harmless; once all five are set, every
	/// further call runs the callback again.
	/// </summary>
	public void MarkItemFinish( int index ){
		if( index < 0 || index >= m_itemFinishs.Length ){
			return ;
		}
		m_itemFinishs[index] = true;
		
		if( m_itemFinishs[0] && m_itemFinishs[1] && m_itemFinishs[2] && m_itemFinishs[3] && m_itemFinishs[4]){
			MarkItemFinishCallBack() ;
		}
	}
	
	/// <summary>
	/// MarkLevelDone runs on every completed call, while the particle guard keeps the effect to one
	/// play.
	/// </summary>
	void MarkItemFinishCallBack(){
		// level finish !
		MakeupManager.Instance.MarkLevelDone() ;
		
		if( !m_hadPlayLevelParticleDone ){
			MakeupManager.Instance.levelfinishParticle.Play() ;
			m_hadPlayLevelParticleDone = true ;
		}
	}
	
	/// <summary>
	/// Hides one tool, then drops the shown tool 220 units below its place and tweens it back up
	/// over 0.4s; a name with no match is skipped.
	/// </summary>
	public void ShowBenchToolAndHideOther( string showToolName , string hideToolName ){
		Transform showTool = TransformKit.findChild( m_bench , showToolName ) ;
		Transform hideTF = TransformKit.findChild( m_bench , hideToolName ) ;
		
		if(hideTF){
			hideTF.gameObject.SetActive( false ) ;
		}
		
		if( showTool ){
			showTool.gameObject.SetActive( true ) ;
			float y = showTool.localPosition.y ;
			TransformKit.SetLocalPosY( showTool , y - 220) ;
			showTool.DOLocalMoveY(y , 0.4f , false ) ;
		}
	}
	
	/// <summary>
	/// Activates the tool and slides it 500 units right over one second; it stays active
	/// afterwards.
	/// </summary>
	public void HideBenchTool( string hideToolName ){
		Transform hideTF = TransformKit.findChild( m_bench , hideToolName ) ;
		if(hideTF){
			hideTF.gameObject.SetActive( true ) ;
			float x = hideTF.localPosition.x ;
			hideTF.DOLocalMoveX(x + 500.0f , 1.0f  , false ) ;
		}
	}

	/// <summary>
	/// DOKill stops any running move so quick toggles don't fight; x 220 slides the tool in, 1000
	/// slides it out, with InBack easing.
	/// </summary>
	public void ShowSpaBenchRightTool( string showToolName , bool isShow ){
		Transform showTool = TransformKit.findChild( m_bench , showToolName ) ;
		showTool.DOKill();

		float x = isShow ? 220 : 1000;
		showTool.DOLocalMoveX(x , 0.6f , false).SetEase(Ease.InBack);
	}
	
	public void ShowToolFinishTick( Transform tf ){
		m_toolBench.ShowToolFinishTick( tf ) ;
		CheckAllToolFinish( ) ;
	}
	
	void CheckAllToolFinish(){
	}
	
	/// <summary>
	/// Same motion as ShowBenchToolAndHideOther, but the show tool has no null check, so
	/// showToolName must name a child of m_bench.
	/// </summary>
	public void ShowSpaBenchTool( string showToolName , string hideToolName ){
		Transform showTool = TransformKit.findChild( m_bench , showToolName ) ;
		Transform hideTF = TransformKit.findChild( m_bench , hideToolName ) ;
		
		if(hideTF){
			hideTF.gameObject.SetActive( false ) ;
		}
		showTool.gameObject.SetActive(true );
		
		float y = showTool.localPosition.y ;
		TransformKit.SetLocalPosY( showTool , y - 220) ;
		showTool.DOLocalMoveY(y , 0.4f , false ) ;
	}
	
	/// <summary>
	/// Waits 0.6s, slides Bench down to y -200, destroys it, then raises MakeupBench from -200 to
	/// 100; it must be run with StartCoroutine.
	/// </summary>
	public IEnumerator SwitchMakeup(){
		yield  return new WaitForSeconds(0.6f) ;
		// Both children are looked up before Bench is destroyed.
		Transform tf = TransformKit.findChild( transform , "Bench" ) ;
		Transform mbTF = TransformKit.findChild( transform , "MakeupBench" ) ;
		
		Tweener tc = tf.GetComponent<RectTransform>().DOAnchorPosY( -200.0f , 0.4f , false ) ;
		yield return tc.WaitForCompletion();
		// DestroyImmediate removes Bench at once rather than at the end of the frame.
		GameObject.DestroyImmediate( tf.gameObject ) ;
		
		mbTF.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0.0f , -200.0f ) ;
		mbTF.gameObject.SetActive( true ) ;
		
		tc = mbTF.GetComponent<RectTransform>().DOAnchorPosY( 100.0f , 0.4f , false  ).SetEase( Ease.InBack ) ;
		yield return tc.WaitForCompletion();
	}
	
	public void OnMakeupBenchItemClick( Transform tf ){
		// The item's name must be a whole number, or int.Parse throws FormatException; only items
		// 1, 3 and 5 open an icon bar.
		switch( int.Parse( tf.name ) ){
				case 1:{
					ShowSecondBar( m_browIcons ) ;
				}break ;
				case 2:{
				}break ;
				case 3:{
					ShowSecondBar( m_Lv4BlushIcons ) ;
					if( !m_hadPlayBlushVoice ){
						m_hadPlayBlushVoice = true ;
					}
				}break ;
				case 4:{
				}break ;
				case 5:{
					ShowSecondBar( m_Lv4FacePaintIcons ) ;
					if( !m_hadPlayFacePaintVoice ){
						m_hadPlayFacePaintVoice = true ;
					}
				}break ;
		}
	}
	
	/// <summary>
	/// A request for the bar already on show is dropped; m_curBarShowing is set only after the
	/// 0.15s delay, so two quick calls for the same new bar both start.
	/// </summary>
	public void ShowSecondBar( RectTransform bar ){
		if( m_curBarShowing == bar ){
			return ;
		}
		StartCoroutine( ShowSecondBarAnim( bar ) ) ;
	}
	
	IEnumerator ShowSecondBarAnim( RectTransform bar ){
		yield return new WaitForSeconds(0.15f) ;
		if( m_curBarShowing != bar ){
			// The bar already on show slides out completely before the new one is put in.
			yield return StartCoroutine( HideSecondBarAnim() ) ;
		}
		GameAudio.Instance.PlaySidebar() ;
		m_curBarShowing = bar ;
		m_secondBar.DOKill() ;
		m_secondBar.gameObject.SetActive(true) ;
		
		// Moves the previous bar out of secondContent first, so the new bar is its only child.
		ClearSecondBarContent() ;
		bar.gameObject.SetActive( true ) ;
		bar.SetParent( secondContent ) ;
		bar.localScale = Vector3.one ;
		// The bar starts 30% of its height up, e.g. 600 high gives y 180, and springs down to 0
		// after the panel is in.
		bar.anchoredPosition = new Vector2( 0 , bar.sizeDelta.y * 0.3f ) ;
		
		// ready
		secondContent.sizeDelta = new Vector2( secondContent.sizeDelta.x , bar.sizeDelta.y  ) ;
		secondContent.anchoredPosition = Vector2.zero ;
		//showing
		yield return  m_secondBar.GetComponent<RectTransform>().DOAnchorPosX( -100 , 0.4f , false).WaitForCompletion();
		bar.DOKill() ;
		bar.DOAnchorPosY( 0 , 1f , false).SetDelay(0.1f).SetEase( Ease.OutBack ) ;
		
	}
	
	/// <summary>
	/// Only the first child is moved; it goes back under this controller, parked at 2000,2000 and
	/// disabled, so ShowSecondBar can reuse it.
	/// </summary>
	void ClearSecondBarContent(){
		if( secondContent.childCount > 0 ){
			RectTransform rt = secondContent.GetChild( 0 ) as RectTransform ;
			rt.SetParent( this.transform );
			rt.anchoredPosition = new Vector2( 2000 , 2000 );
			rt.gameObject.SetActive( false ) ;
		}
	}
	
	RectTransform m_curBarShowing = null ;
	/// <summary>
	/// Clearing m_curBarShowing at once lets a following ShowSecondBar for the same bar go ahead.
	/// </summary>
	public void HideSecondBar( ){
		m_curBarShowing = null ;
		StartCoroutine( HideSecondBarAnim() ) ;
	}
	
	/// <summary>
	/// After the delay, DOKill cancels any slide in progress before the panel slides out and is
	/// deactivated.
	/// </summary>
	IEnumerator HideSecondBarAnim(){
		yield return new WaitForSeconds(0.15f ) ;
		m_secondBar.DOKill() ;
		yield return  m_secondBar.GetComponent<RectTransform>().DOAnchorPosX( 103 , 0.4f , false).WaitForCompletion();
		m_secondBar.gameObject.SetActive(false) ;
	}
	
	/// <summary>
	/// Two jumps 30 units high back to the local origin over 0.75s; DOKill cancels an earlier jump
	/// so quick clicks restart it.
	/// </summary>
	void JumpTool( Transform toolTF ){
		toolTF.DOKill() ;
		toolTF.DOLocalJump( new Vector3( 0 , 0.0f , 0 ) , 30.0f , 2 , 0.75f , false ).SetEase( Ease.Linear ) ;
	}

	// tool task event

	bool m_browToolPlayVo = false ;
	/// <summary>
	/// The voice line plays only on the first start of this tool for each controller instance;
	/// later starts just show the bar.
	/// </summary>
	public void OnBrowToolStart(){
		ShowSecondBar( m_browIcons ) ;
		if( !m_browToolPlayVo ){
			GameAudio.Instance.PlayVO( 8 ) ;
			m_browToolPlayVo = true ;
		}
	}
	public void OnBrowClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		JumpTool(TransformKit.findChild( m_browTool , "Target" )) ;
		// Button names are zero-based, so "0" gives style 1 and ".../1.png"; index 0 arises only
		// from a button named "-1".
		int index = int.Parse( tf.name ) + 1 ;
		string url = null ;
		if( index == 0 ){
			url = "Makeup/eyebrow/original" + GameState.Instance.GetCharaterIndex().ToString() + ".png" ;
		}else{
			url = "Makeup/eyebrow/" + GameState.Instance.GetSubjectStr() + "/" + index.ToString() + ".png" ;
		}
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_eyebrow , index ) ;
		StartCoroutine( LoadTexture( url , ( obj )=>{
			// For index 0 the per-character original brow texture is also put on the painter
			// canvas and shown as fully applied.
			if( index == 0 ){
				var painterCanvas = m_browTool.GetComponent<MakeupTool>().painterCanvas ;
				painterCanvas.sourceTexture = obj ;
				painterCanvas.ShowScribbleComplete( ) ;
				m_browTool.GetComponent<MakeupTool>().sourceTex = obj ;
			}else{
				m_browTool.GetComponent<MakeupTool>().sourceTex = obj ;
			}
		})) ;
	}
	
	public void OnEyeToolStart(){
		ShowSecondBar( m_eyeIcons ) ;
	}

	/// <summary>
	/// Eye choices go straight to the view controller; no index is parsed or texture loaded here.
	/// </summary>
	public void OnEyeClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		MakeupManager.Instance.viewController.OnEyeClick( tf.gameObject ) ;
	}

	bool m_eyelashToolPlayVo = false ;
	public void OnEyeLashToolStart(){
		ShowSecondBar( m_eyelashIcons ) ;
		if( !m_eyelashToolPlayVo ){
			GameAudio.Instance.PlayVO( 9 ) ;
			m_eyelashToolPlayVo = true ;
		}
	}
	/// <summary>
	/// Same name-to-index rule as the brow: "2" loads eyelash style 3.
	/// </summary>
	public void OnEyeLashClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		JumpTool(TransformKit.findChild( m_eyelashTool , "Image" )) ;
		int index = int.Parse( tf.name ) + 1 ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_eyelash , index ) ;
		string url = "Makeup/eyelash/"+ GameState.Instance.GetSubjectStr() + "/" + index.ToString() + ".png" ;
		StartCoroutine( LoadTexture( url , ( obj )=>{
			m_eyelashTool.GetComponent<MakeupTool>().sourceTex = obj ;
		})) ;
	}

	public void OnEyeShadowToolStart(){
		ShowSecondBar( m_eyeshadowIcons ) ;
	}

	/// <summary>
	/// Same lookup pattern for eyeshadow, under the subject's own eyeshadow folder.
	/// </summary>
	public void OnEyeShadowClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		JumpTool(TransformKit.findChild( m_eyeshadowTool , "Target" )) ;
		int index = int.Parse( tf.name ) + 1 ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_eyeshadow , index ) ;
		string url = "Makeup/eyeshadow/" + GameState.Instance.GetSubjectStr() + "/" + index.ToString() + ".png" ;
		Debug.Log("####  url  ####" + url) ;
		StartCoroutine( LoadTexture( url , ( obj )=>{
			m_eyeshadowTool.GetComponent<MakeupTool>().sourceTex = obj ;
		})) ;
	}

	bool m_blushToolPlayVo = false ;
	public void OnBlushToolStart(){
		ShowSecondBar( m_blushIcons ) ;
		if( !m_blushToolPlayVo ){
			GameAudio.Instance.PlayVO( 10 ) ;
			m_blushToolPlayVo = true ;
		}
	}

	public void OnBlushClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		JumpTool(TransformKit.findChild( m_blushTool , "Target" )) ;
		int index = int.Parse( tf.name ) + 1 ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_blusher , index ) ;
		// The blusher path has no subject segment, so one set of blush textures serves every
		// subject.
		string url = "Makeup/blusher/" + index.ToString() + ".png" ;
		StartCoroutine( LoadTexture( url , ( obj )=>{
			m_blushTool.GetComponent<MakeupTool>().sourceTex = obj ;
		})) ;
	}

	bool m_facepaintToolPlayVo = false ;
	public void OnFacepaintToolStart(){
		ShowSecondBar( m_facepaintIcons ) ;
		if( !m_facepaintToolPlayVo ){
			GameAudio.Instance.PlayVO( 11 ) ;
			m_facepaintToolPlayVo = true ;
		}
	}

	/// <summary>
	/// Facepaint textures are loaded per subject, the same way as brow and eyeshadow.
	/// </summary>
	public void OnFacepaintClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		JumpTool(TransformKit.findChild( m_facepaintTool , "Target" )) ;
		int index = int.Parse( tf.name ) + 1;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_facepaint , index ) ;
		string url = "Makeup/facepaint/" + GameState.Instance.GetSubjectStr() + "/" + index.ToString() + ".png" ;
		StartCoroutine( LoadTexture( url , ( obj )=>{
			m_facepaintTool.GetComponent<MakeupTool>().sourceTex = obj ;
		})) ;
	}

	public void OnLipToolStart(){
		ShowSecondBar( m_lipIcons ) ;
	}

	public void OnLipClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		JumpTool(TransformKit.findChild( m_lipTool , "Image" )) ;
		int index = int.Parse( tf.name ) + 1 ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_lip , index ) ;
		// Plain and colorful lips are exclusive: picking one sets the other's index to -1.
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_lipcolorful , -1 ) ;
		// Plain lip textures are shared by all subjects.
		string url = "Makeup/lip/normal/" + index.ToString() + ".png" ;
		StartCoroutine( LoadTexture( url , ( obj )=>{
			m_lipTool.GetComponent<MakeupTool>().sourceTex = obj ;
		})) ;
	}

	bool m_lipColorfulToolPlayVo = false ;
	public void OnLipColorfulToolStart(){
		ShowSecondBar( m_lipColorfulIcons ) ;
		if( !m_lipColorfulToolPlayVo ){
			GameAudio.Instance.PlayVO( 12 ) ;
			m_lipColorfulToolPlayVo = true ;
		}
	}
	
	/// <summary>
	/// Mirror of OnLipClick: the colorful choice is recorded and the plain lip index is set to -1.
	/// </summary>
	public void OnLipColorfulClick( Transform tf ){
		GameAudio.Instance.PlayRandomSound() ;
		JumpTool(TransformKit.findChild( m_lipColorfulTool , "Image" )) ;
		int index = int.Parse( tf.name ) + 1 ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_lip , -1 ) ;
		GameState.Instance.SetMatchCustomIndex( GameState.MatchType.Makeup_lipcolorful , index ) ;
		string url = "Makeup/lip/colorful/" + index.ToString() + ".png" ;
		StartCoroutine( LoadTexture( url , ( obj )=>{
			m_lipColorfulTool.GetComponent<MakeupTool>().sourceTex = obj ;
		})) ;
	}
	
	public void UnlockLevels(){
		
	}
	
	/// <summary>
	/// Bars that are still null are skipped inside UnlockToolIcons.
	/// </summary>
	public void UnlockContents(){
		UnlockToolIcons( m_browIcons ) ;
		UnlockToolIcons( m_eyeIcons ) ;
		UnlockToolIcons( m_eyelashIcons ) ;
		UnlockToolIcons( m_eyeshadowIcons ) ;
		UnlockToolIcons( m_blushIcons ) ;
		UnlockToolIcons( m_facepaintIcons ) ;
		UnlockToolIcons( m_lipIcons ) ;
		UnlockToolIcons( m_lipColorfulIcons ) ;
	}
	
	void UnlockToolIcons( Transform icons ){
		if( icons ){
			// Passing true includes inactive buttons, so bars parked and disabled by
			// ClearSecondBarContent are unlocked too.
			ToolIconButton[] tibs = icons.GetComponentsInChildren<ToolIconButton>( true ) ;
			foreach( ToolIconButton tib in tibs ){
				tib.Unlock( false ) ;
			}
		}
	}
}
