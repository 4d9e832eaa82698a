// Stand-in for the LineWave wave-line script: it keeps its amplitude; nothing is drawn.
using UnityEngine;

public class LineWave : MonoBehaviour
{
	public float amp = 1;
}
