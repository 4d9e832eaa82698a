/*
 * A drag slides the transform c by the horizontal input axis, clamped at local x 0 on the right.
 * Past -50 a back button appears, and OnBack tweens c back to x 0 over 0.3 seconds.
 */
using UnityEngine;

public class MoveLines : MonoBehaviour {

	public Transform c;
	public float seep;
	
	public GameObject back;
	
	void Start ()
	{
		back.SetActive(false);
	}
	
	void Update ()
	{
	
	}

	void OnDrag()
	{
		float h = Input.GetAxis("Horizontal");
		c.transform.Translate(Vector3.right * -h * Time.deltaTime * seep);
		if(c.localPosition.x > 0)
		{
			c.transform.localPosition = new Vector3(0,c.transform.localPosition.y,c.transform.localPosition.z);
		}
		if(c.localPosition.x < -50f)
		{
			back.SetActive(true);
		}
		else
		{
			back.SetActive(false);
		}
	}
	
	void OnBack()
	{
		TweenPosition.Begin(c.gameObject,0.3f,new Vector3(0,c.transform.localPosition.y,c.transform.localPosition.z));
		back.SetActive(false);
	}
}
