/*
 * Each frame, valueGrab sets this renderer's material angle, and the colour is set to white.
 */
using UnityEngine;
using Windows.Kinect;

public class CirceleControll : MonoBehaviour
{
    [SerializeField]
    private Color start;
    [SerializeField]
    private Color end;

    public float valueGrab;

    // Update is called once per frame
    void Update()
    {
        // For example, a valueGrab of 0.5 gives an angle of 0, and 1 gives 3.14.
        GetComponent<Renderer>().material.SetFloat("_Angle", Mathf.Lerp(-3.14f, 3.14f, valueGrab));
        GetComponent<Renderer> ().material.SetColor ("_Color", Color.white);
    }
}
