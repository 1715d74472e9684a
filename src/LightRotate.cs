using UnityEngine;

public class LightRotate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAroundLocal(Vector3.forward, -0.9f*Time.deltaTime);
    }
}
