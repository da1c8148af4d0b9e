/*
 * Switches between three scene roots after a 16-frame delay. Awake pairs each scene object with
 * its Animator list. TurnScene ignores the current scene and, on entering or leaving scene 2,
 * swaps the heart texture and plays the turn particles; otherwise entering scene 1 plays a sound.
 * It then triggers "exit" on the current animators and arms the timer. On the 16th Update after
 * that, the old root is deactivated, the new one activated, the lights turned off for scene 2 and
 * on otherwise, and the index updated.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game14 {
public class CSceneMgr : MonoBehaviour {

	public Game14Main	m_Main;
	
	public GameObject m_goScene_1;
	public GameObject m_goScene_2;
	public GameObject m_goScene_3;

	public ParticleSystem	m_TurnEffect;

	public GameObject	m_goNormalLight;
	public GameObject	m_goBGLight;

	public Material 	m_matHeart;
	public Texture[] 	m_aTexHeart;

	int m_iSceneIndex;
	public List<Animator>	m_arySceneAni_1 = new List<Animator>();
	public List<Animator>	m_arySceneAni_2 = new List<Animator>();
	public List<Animator>	m_arySceneAni_3 = new List<Animator>();

	int m_iTickTime;
	bool m_bPlay;
	int m_iNextScene = -1;

	List<SceneObj> m_listSceneObj = new List<SceneObj>();

	// Use this for initialization
	void Awake () {
		SceneObj sceneObjInfo;
		sceneObjInfo = new SceneObj ();
		sceneObjInfo.goScene = m_goScene_1;
		sceneObjInfo.listAnimator = m_arySceneAni_1;
		m_listSceneObj.Add (sceneObjInfo);
		
		sceneObjInfo = new SceneObj ();
		sceneObjInfo.goScene = m_goScene_2;
		sceneObjInfo.listAnimator = m_arySceneAni_2;
		m_listSceneObj.Add (sceneObjInfo);
		
		sceneObjInfo.goScene = m_goScene_3;
		sceneObjInfo.listAnimator = m_arySceneAni_3;
		m_listSceneObj.Add (sceneObjInfo);
		
		//1-1 Inital start : iSceneIndex = 0 , is wrong when start game at 2, or ... other game ... holding bonus game
		m_iSceneIndex = 0;
		m_iNextScene = -1;
	}
	
	// Update is called once per frame
	void Update () {
		if( m_bPlay) {
			m_iTickTime++;
		
			// The swap happens on the 16th frame after TurnScene, so the exit animations run for
			// that long first.
			if( m_iTickTime == 16) {
				m_bPlay = false;

				//1-1 Fix bug index 2 to 0 when during bonus game.
					m_listSceneObj[m_iSceneIndex].goScene.SetActive( false);
				
				// m_iNextScene holds a real index here because TurnScene, the only place that sets
				// m_bPlay, assigns it first.
				m_listSceneObj[m_iNextScene].goScene.SetActive( true);

				if(m_iNextScene == 2) {
					m_goNormalLight.SetActive(false);
					m_goBGLight.SetActive(false);
				} else {
					m_goNormalLight.SetActive(true);
					m_goBGLight.SetActive(true);
				}
				
				m_iSceneIndex = m_iNextScene;
				m_iNextScene = -1;
			}
		}
	}

	public void TurnScene( int index) {

		// A call during a pending switch overwrites the target and restarts the count, and the
		// exit triggers fire again on the scene still shown.
		if( m_iSceneIndex == index) {		//1-1
			return;
		}

		// Entering scene 2 uses heart texture 0 and leaving it uses texture 1; neither case plays
		// sound 10.
		if( index == 2) {	//bonus game = 2
			m_matHeart.mainTexture = m_aTexHeart[0];
			m_TurnEffect.Play();
		}
		else if( m_iSceneIndex == 2) {	//exit bonus game = 2
			m_matHeart.mainTexture = m_aTexHeart[1];
			m_TurnEffect.Play();
		}
		else if( index == 1)
			m_Main.PlaySound(10);	//SoundType.ICEBERG);

		for( int i=0; i< m_listSceneObj[m_iSceneIndex].listAnimator.Count; i++) {
			m_listSceneObj[m_iSceneIndex].listAnimator [i].SetTrigger ("exit");	
		}

		m_iNextScene = index;

		m_iTickTime = 0;
		m_bPlay = true;
	}
}
}
