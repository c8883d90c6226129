/*
 * Draws an editor gizmo cube of adjustable size at this object's position.
 */
using UnityEngine;


public class GizmoCube : MonoBehaviour
{
    [Range(0, 1)]
    public float m_cubeSize = 0.5f;

    void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position, new Vector3(m_cubeSize, m_cubeSize, m_cubeSize));
    }
}
