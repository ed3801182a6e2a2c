using UnityEngine;

/// <summary>
/// Its handlers have empty bodies, so a press does nothing.
/// </summary>
public class LAFS_InitLoad : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject Obj_LAFS_main;
    public GameObject Obj_playButton;
    void OnPress(bool pressed)
    {
        if (pressed)
        {
        }
    }

    void OnAudioLadedFromSystem()
    {
    }
}
