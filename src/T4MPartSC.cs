/*
 * An empty component with no members; it only tags its GameObject.
 */
using UnityEngine;

public class T4MPartSC : MonoBehaviour
{
	
}
