using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Logs "123", then "0", which shows that assigning through the indexer replaces the element in
/// place.
/// </summary>
public class Test : MonoBehaviour {

    public List<string> m_list;
	// Use this for initialization
	void Start () {

        m_list = new List<string>();
        m_list.Add("123");
        m_list.Add("myTest");
        m_list.Add("list");
        m_list.Add("hahhhahahah");
        Debug.Log( "myList[0] = " + m_list[0]);
        m_list[0] = "0";
        Debug.Log("myList[0] = " + m_list[0]);



    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
