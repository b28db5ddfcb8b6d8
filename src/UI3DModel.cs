/*
 * Shows a pooled 3D model inside a RawImage by rendering it to a texture. Setting modelName first
 * releases anything shown before, then starts a coroutine that waits 0.1 seconds and builds the
 * view. That coroutine takes a camera from one pool and the model from another, parents the model
 * under the camera, and points the camera at a new RenderTexture that the RawImage displays.
 * Disabling the component releases everything and hides the image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class UI3DModel : MonoBehaviour
{

    [SerializeField]
    string modelname;
    public bool IsInitAnim = false;
    private Transform modelTran;
    private Transform cameraTran;
    private RenderTexture renderTexture;

    private Camera rtCamera;
    private RawImage rawImage;
    private Coroutine creatCameraRoutine;

    /// <summary>
    /// Shared by every instance and looked up only once, by the first Awake, from the Camera2D and
    /// UIModel pools.
    /// </summary>
    private static PathologicalGames.SpawnPool PoolCamera;
    private static PathologicalGames.SpawnPool PoolEffect;

    public string modelName
    {
        get { return modelname; }
        set
        {
            modelname = value;
            // Stops any pending load and returns the old model, camera and texture, so each
            // instance holds at most one set at a time.
            recovery();
            creatCameraRoutine = StartCoroutine(CreatCamera());
        }
    }
    void Awake()
    {
        rawImage = gameObject.GetComponent<RawImage>();
        if (rawImage == null)
        {
            rawImage = gameObject.AddComponent<RawImage>();
        }
        if (PoolCamera == null)
        {
            PoolCamera = PathologicalGames.PoolManager.Pools["Camera2D"];
            PoolEffect = PathologicalGames.PoolManager.Pools["UIModel"];
        }
    }
    public RectTransform rectTransform
    {
        get
        {
            return transform as RectTransform;
        }
    }
    void OnEnable()
    {
    }
    System.Collections.IEnumerator CreatCamera()
    {
        yield return new WaitForSeconds(0.1f);
        if (!gameObject.activeSelf || rawImage == null)
        {
            yield break;
        }
        if (!string.IsNullOrEmpty(modelName))
        {
            cameraTran = PoolCamera.Spawn("Camera2D");
            if (cameraTran == null)
            {
                yield break;
            }
            cameraTran.name = name + "To2DCamera";
            rtCamera = cameraTran.GetComponent<Camera>();
            // The texture size follows sizeDelta, so a 200 by 100 rect gets a 200 by 100 target
            // with a 24-bit depth buffer.
            renderTexture = new RenderTexture((int)rectTransform.sizeDelta.x,
          (int)rectTransform.sizeDelta.y, 24);
            renderTexture.antiAliasing = 4;
            rtCamera.targetTexture = renderTexture;

            modelTran = PoolEffect.Spawn(modelName, true);
            modelTran.SetParent(cameraTran, false);
            if (modelTran.gameObject.layer != LayerMask.NameToLayer("Effectfor2D"))
            {
                // Only the root's layer is checked; when it differs, the whole hierarchy is moved
                // so the pooled camera renders it.
                modelTran.SetLayerRecursive(LayerMask.NameToLayer("Effectfor2D"));
            }
            InitAnim(modelTran);
            rawImage.enabled = true;
            rawImage.texture = renderTexture;
        }
        else
        {
            rawImage.enabled = false;
        }
    }

    void InitAnim(Transform modelTran)
    {
        if (IsInitAnim)
        {
            SolbeTro.PartnerAnimManager anim = modelTran.GetComponent<SolbeTro.PartnerAnimManager>();
            if (anim)
            {
                anim.Init();
                anim.Enter();
            }
        }
    }
    void OnDisable()
    {
        recovery();
    }
    #region private method
    void recovery()
    {
        if (creatCameraRoutine != null)
        {
            StopCoroutine(creatCameraRoutine);
            creatCameraRoutine = null;
        }
        if (modelTran != null)
        {
            PoolEffect.Despawn(modelTran);
            modelTran = null;
        }

        if (rtCamera != null)
        {
            // cameraTran is despawned under the rtCamera check because CreatCamera assigns both
            // together.
            PoolCamera.Despawn(cameraTran);
            rtCamera = null;
        }

        if (renderTexture != null)
        {
            Destroy(renderTexture);
        }
        if (rawImage != null)
        {
            rawImage.enabled = false;
        }
    }
    #endregion
}
