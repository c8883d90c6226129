/*
 * Marks a surface with a ground type chosen in the inspector.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
	public eGroundType m_type;

}
