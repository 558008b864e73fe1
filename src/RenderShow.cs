/*
 * Renders an avatar through its own camera into a RenderTexture that this object's UITexture
 * displays. The avatar and its children are moved onto a layer that only that camera draws. With
 * lockLayer off, each instance claims its own layer above baseLayer from a static list shared by
 * all instances and gives it back in OnDestroy. Render builds the camera and texture once,
 * LateUpdate keeps the camera at a fixed offset from the avatar, and MakePixelPerfect sizes the
 * quad once from viewHeight and aspectRatio. Assigning avatar turns rendering off or on without
 * rebuilding the camera.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UITexture))]
public class RenderShow : MonoBehaviour
{
    /// <summary>
    /// Per-instance render state. The static layers list holds the layers already claimed by any
    /// instance.
    /// </summary>
    private class RenderData
    {
        /// <summary>
        /// With lockLayer on, every instance uses this layer. Otherwise claimed layers start one
        /// above it.
        /// </summary>
        public const int baseLayer = 20;

        public UITexture uiTexture;
        public Camera renderCamera;
        public RenderTexture renderTexture;
        /// <summary>
        /// -1 means no layer has been claimed yet.
        /// </summary>
        public int currentLayer = -1;
        public bool makePixelPerfect = true;

        public static List<int> layers = new List<int>();
    }

    [SerializeField]
    private GameObject _avatar;

    private RenderData _renderData = new RenderData();

    public bool lockLayer = true;
    public bool orthographic = true;
    public float zoom = 1;
    public float cameraSize = 1;
    public float viewHeight = 1;
    public float aspectRatio = 1;

    /// <summary>
    /// Camera position relative to the avatar: 0.35 up and 1.15 back.
    /// </summary>
    private Vector3 avatarOffset = new Vector3(0, 0.35f, -1.15f);

    public GameObject avatar
    {
        set
        {
            // The first avatar with no camera yet builds one. Later avatars re-enable the existing
            // texture and camera.
            if (_avatar != value)
            {
                _avatar = value;

                if(value == null)
                {
                    // Clearing the avatar only disables rendering. The camera and texture are kept
                    // for reuse.
                    OnDisable();
                }
                else if (_renderCamera == null)
                {
                    MakePixelPerfect();
                    Render();
                }
                else
                {
                    _uiTexture.enabled = true;
                    _renderCamera.enabled = true;
                }
            }

            // Runs even when the value is unchanged, so reassigning an avatar reapplies the layer
            // to all its children.
            if (value != null && value.layer != currentLayer)
            {
                var children = value.GetComponentsInChildren<Transform>();

                foreach (var child in children)
                {
                    child.gameObject.layer = currentLayer;
                }
            }
        }
    }
    public int currentLayer 
    {
        get
        {
            // Locked instances never touch the shared list.
            if(lockLayer)
            {
                return RenderData.baseLayer;
            }

            // The layer is claimed on first read and cached. The search finds the first slot where
            // layers[i] is not baseLayer+1+i: with baseLayer 20, [21,22] gives 23, [21,23] gives
            // 22 and an empty list gives 21.
            if(_renderData.currentLayer == -1)
            {
                int begin = 0;
                int end = RenderData.layers.Count - 1;
                int middle = (begin + end) / 2;

                while (begin <= end)
                {
                    int target = middle + 1 + RenderData.baseLayer;

                    if (target < RenderData.layers[middle])
                    {
                        end = middle - 1;
                    }
                    else if (target == RenderData.layers[middle])
                    {
                        begin = middle + 1;
                    }

                    middle = (begin + end) / 2;
                }

                _renderData.currentLayer = begin + 1 + RenderData.baseLayer;
                RenderData.layers.Add(_renderData.currentLayer);
                // Keeps the list ordered for the next instance's search.
                RenderData.layers.Sort();
            }

            return _renderData.currentLayer;
        }
    }

    private UITexture _uiTexture
    {
        get
        {
            if(_renderData.uiTexture == null)
            {
                _renderData.uiTexture = GetComponent<UITexture>();
            }

            return _renderData.uiTexture;
        }
    }
    private Camera _renderCamera
    {
        get
        {
            return _renderData.renderCamera;

        }
        set
        {
            _renderData.renderCamera = value;
        }
    }
    private RenderTexture _renderTexture
    {
        get
        {
            return _renderData.renderTexture;
            
        }
        set
        {
            _renderData.renderTexture = value;
        }
    }

    public bool makePixelPerfect
    {
        get
        {
            return _renderData.makePixelPerfect;

        }
        set
        {
            _renderData.makePixelPerfect = value;
        }
    }

	private void Start ()
    {
        // The texture stays hidden until there is an avatar to draw.
        _uiTexture.enabled = _avatar != null;
        MakePixelPerfect();
        Render();
	}
	
	private void LateUpdate ()
    {
        if(_avatar != null)
        {
            // Only the position follows the avatar. The camera keeps the rotation it inherits from
            // its parent, this object.
            _renderCamera.transform.position = _avatar.transform.position + avatarOffset;

            // Reapplies the layer if something has moved the avatar's root off it.
            if(_avatar.layer != currentLayer)
            {
                CommonUtil.ChangeLayer(_avatar.transform, currentLayer);
            }
        }
    }

    private void OnEnable()
    {
        if(_uiTexture != null)
        {
            _uiTexture.enabled = true;
        }

        // The camera is only re-enabled when there is an avatar to draw.
        if(_renderCamera != null && _avatar != null)
        {
            _renderCamera.enabled = true;
        }
    }

    private void OnDisable()
    {
        if (_uiTexture != null)
        {
            _uiTexture.enabled = false;
        }

        if(_renderCamera != null)
        {
            _renderCamera.enabled = false;
        }
    }

    private void OnDestroy()
    {
        // With lockLayer on this reads baseLayer, which the list never contains, so nothing is
        // removed.
        RenderData.layers.Remove(currentLayer);

        if (_renderTexture != null)
        {
            _renderTexture.Release();
        }

        Resources.UnloadUnusedAssets();
    }

    private void Render()
    {
        // The camera and texture are built only once, and only when there is an avatar.
        if(_renderCamera != null || _avatar == null)
        {
            return;
        }

        // For example, Screen.height 1080 with viewHeight 0.5 and aspectRatio 1 gives 540×540.
        int height = (int)(Screen.height * viewHeight);
        int width = (int)(height * aspectRatio);

        _renderCamera = new GameObject("RenderCamera", typeof(Camera)).camera;
        _renderCamera.clearFlags = CameraClearFlags.Skybox;
        _renderCamera.backgroundColor = Color.clear;
        // A mask with only the claimed layer's bit set: layer 21 gives 2^21.
        _renderCamera.cullingMask = (int)Mathf.Pow(2, currentLayer);
        _renderCamera.transform.parent = transform;
        _renderCamera.orthographic = orthographic;
        _renderCamera.orthographicSize = cameraSize;
        // A negative near plane lets an orthographic camera draw geometry up to 2 units behind it.
        _renderCamera.near = orthographic ? -2f : 0.01f;
        _renderCamera.far = 20f;
        _renderCamera.fov = 45;

        // The texture is screen-sized, and the uvRect below crops it to the view.
        _renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        _renderCamera.targetTexture = _renderTexture;
        _renderTexture.name = "RenderTexture";

        _uiTexture.enabled = true;
        _uiTexture.mainTexture = _renderTexture;

        // Continuing the example at 1920×1080: scale is (0.28125, 0.5), so uvRect starts at x
        // 0.359375 and shows a centred strip of the lower half.
        Vector2 scale = new Vector2(width * 1f / Screen.width, height * 1f / Screen.height);
        _uiTexture.uvRect = new Rect((1f - scale.x) * 0.5f, 0, scale.x, scale.y);
    }

    /// <summary>
    /// An axis still at 1 counts as unset. If both are 1, x becomes
    /// viewHeight*aspectRatio*zoom*2/lossyScale.x and y becomes x/aspectRatio. If only one is 1, it
    /// is derived from the other through aspectRatio. If neither is 1, aspectRatio is recomputed as
    /// x/y. It runs once, then clears makePixelPerfect.
    /// </summary>
    public void MakePixelPerfect()
    {
        if (!makePixelPerfect)
        {
            return;
        }

        Vector3 localScale = transform.localScale;

        if(localScale.x == 1)
        {
            if(localScale.y == 1)
            {
                localScale.x *= viewHeight * aspectRatio * zoom * 2 / transform.lossyScale.x;
            }
            else
            {
                localScale.x = localScale.y * aspectRatio;
            }
        }

        if (localScale.y == 1)
        {
            if (localScale.x == 1)
            {
                localScale.y *= viewHeight * zoom * 2 / transform.lossyScale.y;
            }
            else
            {
                localScale.y = localScale.x / aspectRatio;
            }
        }

        if(localScale.x != 1 && localScale.y != 1)
        {
            aspectRatio = localScale.x / localScale.y;
        }

        transform.localScale = localScale;

        makePixelPerfect = false;
    }
}
