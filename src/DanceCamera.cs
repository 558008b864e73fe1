/*
 * Drives the dance camera through Animation clips named "Camera_" plus a three-digit number; for
 * example, 5 gives Camera_005. It reacts to dance events registered in Awake: CameraSwap switches
 * to a new clip while camera playback is on, SwitchCamera pauses, resumes or locks the camera, and
 * StartDance plays the current clip. The play choice comes from the stop-camera setting at Start,
 * where 0 means play, and is written back on destroy. The paused clip time is kept so that
 * playback resumes where it stopped.
 */
using UnityEngine;
using LitJson;

public class DanceCamera : MonoBehaviour
{
    class CameraData
    {
        public bool playCamera;
        public bool lockCamera;
        public bool startCamera;
        public float animationTime;
    }

    public string[] extraFields;
    public GameObject[] extraItems;
    public Vector3[] cameraPositions;

    /// <summary>
    /// Shared flags: _playCamera is the play choice, _lockCamera holds a locked view, _startCamera
    /// is set after the first swap, and _animationTime is the saved clip time.
    /// </summary>
    private CameraData _cameraData = new CameraData();

    private bool _playCamera { get { return _cameraData.playCamera; } set { _cameraData.playCamera = value; } }
    private bool _lockCamera { get { return _cameraData.lockCamera; } set { _cameraData.lockCamera = value; } }
    private bool _startCamera { get { return _cameraData.startCamera; } set { _cameraData.startCamera = value; } }
    private float _animationTime
    {
        get { return _cameraData.animationTime; }
        set { _cameraData.animationTime = value; }
    }

    void Awake()
    {
        // 注册摄像机相关响应
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CameraSwap, CameraSwapEvent);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SwitchCamera, SwitchCamera);
        // 本地摄像机是否跟随
        EventControl<DanceControl, int>.instance.SetDanceData("camera_flag", DataShortcut.M_GetGameSettingData.M_StopCameraFlag);

        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, CameraAniPlay);
    }

    void Start()
    {
        _playCamera = DataShortcut.M_GetGameSettingData.M_StopCameraFlag == 0;
    }

    void OnDestroy()
    {
        DataShortcut.M_GetGameSettingData.SetStopCameraFlag(_playCamera ? 0 : 1);
    }

    private void SwitchCamera(object[] args)
    {
        // 锁定摄像机
        string jsonAction = (string)args[0];
        JsonData action = JsonMapper.ToObject(jsonAction);
        if (action.ContainsKey("lock"))
        {
            bool lockToCamera = action["lock"].ToBoolean();
            // A lock without toCamera uses camera 10, which the two-argument SwitchCamera treats
            // as having no explicit target.
            int toCamera = action.ContainsKey("toCamera") ? action["toCamera"].ToInt() : 10;
            // Unlocking resumes playback only if the play choice is on; a lock action leaves
            // _playCamera unchanged.
            SwitchCamera(!lockToCamera && _playCamera, toCamera);
            // 为了锁定的时候不跟随摄像机
            _lockCamera = lockToCamera;
        }
        else
        {
            bool play = action["play"].ToBoolean();
            if (!_lockCamera)
            {
                SwitchCamera(play);
            }
            // The play choice is recorded even while locked, so it applies when the camera is next
            // unlocked.
            _playCamera = play;
        }
    }

    /// <summary>
    /// Resuming starts from the saved time. Stopping does nothing before the first swap; after it,
    /// a playing clip saves its time and locks, while a stopped clip locks only for an explicit
    /// camera other than 10.
    /// </summary>
    private void SwitchCamera(bool play, int lockToCamera = 10)
    {
        if (play)
        {
            if (!animation.isPlaying)
            {
                animation[animation.clip.name].time = _animationTime;
                animation.Play();
            }
        }
        else if (_startCamera)
        {
            if (animation.isPlaying)
            {
                _animationTime = animation[animation.clip.name].time;
                LockCamera(lockToCamera);
            }
            else if (lockToCamera != 10)
            {
                LockCamera(lockToCamera);
            }
        }
    }

    // 摄像机切换
    private void CameraSwap(int toCamera)
    {
        SwapCamera(toCamera);
        _startCamera = true;
    }

    private void CameraSwapEvent(object[] args)
    {
        if (_playCamera)
        {
            string jsonAction = (string)args[0];
            JsonData action = JsonMapper.ToObject(jsonAction);
            int toCamera = action["toCamera"].ToInt();
            CameraSwap(toCamera);
        }
    }

    private void SwapCamera(int toCamera)
    {
        animation.clip = animation.GetClip("Camera_" + toCamera.ToString().PadLeft(3, '0'));
        if (animation.isPlaying && !_playCamera)
        {
            LockCamera();
            _animationTime = 0;
        }
        else
        {
            animation.Play();
        }
    }

    /// <summary>
    /// Plays the lock clip and stops it at once, then samples it with its state enabled, so the
    /// camera takes that clip's pose without playing on.
    /// </summary>
    private void LockCamera(int lockToCamera = 10)
    {
        string lockClipName = "Camera_" + lockToCamera.ToString().PadLeft(3, '0');
        animation.Play(lockClipName);
        animation.Stop();
        // 手动采样摄像机的位置
        animation[lockClipName].enabled = true;
        animation.Sample();
        animation[lockClipName].enabled = false;
    }

    private void CameraShowIndex(params object[] args)
    {
        if (animation.isPlaying)
        {
            animation.Stop();
        }

        int index = (int)args[0];
        gameObject.transform.position = cameraPositions[0];
        gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    private void CameraAniPlay(params object[] args)
    {
        gameObject.animation.Play();
    }
}
