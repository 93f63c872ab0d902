using UnityEngine;

[ExecuteInEditMode]
public class VisualizeJoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Marks this joint with a small red sphere and draws a line to each direct child only.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        Gizmos.DrawSphere(transform.position, 0.01f);

        foreach (Transform t in this.transform)
        {
            Gizmos.DrawLine(transform.position, t.position);
        }
    }
}
