/*
 * Steps a motion comic through a fixed run of named scenes, playing each clip on both the comic's
 * and the sound manager's animation. OnEnable finds the camera, the comic, both buttons and the
 * sound manager by scene path, and resets tracking to the first scene. Update hides the next
 * button while the current clip plays; on the last scene it relabels that button and hides skip.
 * OnButtonPress raycasts from the 2D camera, then either advances through ChangeScene or enters
 * the game scene.
 */
using UnityEngine;

public class CMotionGraphicScreen : CGameScreen
{
    private Camera mpCamera;
    private Transform mpMotionComic;
    private Transform mpSoundManager;

    private string mCurrentScene;
    private int mnNextScene = 1;
    private GameObject mpNextButton;
    private GameObject mpSkipButton;

    // Use this for initialization
    public override void Initialise()
    {
    }

    /// <summary>
    /// Initialise is empty here, so this screen registers with CUIManager from Awake, which Unity
    /// runs before OnEnable.
    /// </summary>
    void Awake()
    {
        // Initialise even though it is not an entire screen
        CUIManager.Initialise(EScene.S_MotionGraphic);
    }

    void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);

        mpCamera = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").GetComponent<Camera>();
        mpMotionComic = GameObject.Find("Camera").transform.FindChild("Motion Graphic");

        mpNextButton = transform.FindChild("ScreenLayer").FindChild("Anchor - BottomRight").FindChild("Button_NextScene").gameObject;

        mpSkipButton = transform.FindChild("ScreenLayer").FindChild("Anchor - BottomLeft").FindChild("Button_SkipComic").gameObject;

        // Every enable restarts tracking at the first scene.
        mCurrentScene = "Scene 01";
        mnNextScene = 1;
        mpSoundManager = GameObject.Find("SoundManager").transform;

    }

    public override void OnButtonPress()
    {
        Ray ray = mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
        {
            switch (hit.collider.gameObject.name)
            {
                case "Button_SkipComic":
                    {
                        CSceneManager.EnterGameScene();
                    }
                    break;
                case "Button_NextScene":
                    {
                        // Scene 05 is the last one; pressing next there enters the game instead of
                        // building a "Scene 06" name.
                        if (mCurrentScene != "Scene 05")
                        {
                            
                            ChangeScene();
                        }
                        else
                        {
                            CSceneManager.EnterGameScene();  
                        }
                    }
                    break;

            }
        }
    }

    void Update()
    {
        // While the clip named by mCurrentScene plays, the next button is hidden, so ChangeScene
        // is normally reached only between clips.
        if (mpMotionComic.animation.IsPlaying(mCurrentScene) == true)
        {
            mpNextButton.SetActive(false);
        }
        else
        {
            if (mCurrentScene == "Scene 05")
            {
                mpNextButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Continue";
                mpSkipButton.SetActive(false);
            }

            mpNextButton.SetActive(true);
        }
    }

    void ChangeScene()
    {
        // Guards against advancing mid-clip: a press while the clip plays only logs and leaves
        // mnNextScene unchanged.
        if (mpMotionComic.animation.IsPlaying(mCurrentScene) == false)
        {

            mnNextScene++;

            // The name is built with a fixed leading zero. For example, mnNextScene 2 gives "Scene
            // 02". The comic animation and the sound animation share clip names.
            mpMotionComic.animation.Play("Scene 0" + mnNextScene);
            mpSoundManager.animation.Play("Scene 0" + mnNextScene);

            mCurrentScene = "Scene 0" + mnNextScene;

        }
        else
        {
            Debug.Log("Scene is Still Playing");
        }
    }
}
