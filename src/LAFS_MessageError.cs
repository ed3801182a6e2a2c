using UnityEngine;

/// <summary>
/// Hidden on wake and, once shown, fades out by 0.01 alpha per frame, about 100 frames.
/// </summary>
public class LAFS_MessageError : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        GetComponent<UILabel>().alpha = 0;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Alpha rate is per frame, so the fade time depends on frame rate.
        if (GetComponent<UILabel>().alpha > 0)
        {
            GetComponent<UILabel>().alpha -= 0.01f;
        }
    }
}
