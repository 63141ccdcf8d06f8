using UnityEngine;

public class PuzzleBluckInfo : MonoBehaviour {

	/// <summary>
	/// Starts false, so a new piece counts as not yet placed.
	/// </summary>
	public bool bIsDeploy = false;	//   배치 되었는지 아닌지
	public Vector3 vecFirstPos;	// 최초 퍼즐 조각의 위치. -> (reset, 초기지점으로 이동)

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
