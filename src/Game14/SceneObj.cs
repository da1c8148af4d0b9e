using UnityEngine;
using System.Collections.Generic;

namespace Game14 {
// One background scene with its animators (a value: CSceneMgr.Awake fills one and adds copies)
public struct SceneObj {
	public GameObject goScene;
	/// <summary>
	/// The List is a reference, so copies of this struct share one list object.
	/// </summary>
	public List<Animator> listAnimator;
}
}
