/*
 * Makes the face on one of this object's renderer materials blink by swapping its main texture.
 * Init picks the material and loads the happy and normal textures asynchronously, and the Start
 * coroutine alternates between them forever. Until a texture's load callback fires, the loop skips
 * that texture, so it can run before Init without touching the material.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 表情控制器 改变面部材质的 MainTex
/// </summary>
public class FaceMotionControl : MonoBehaviour {

    Material m_FaceMaterial;
    Texture m_HappyTexture;
    Texture m_NormalTexture;

    /// <summary>
    /// 随机更换 表情
    /// </summary>
    IEnumerator Start()
    {
        while (true)
        {
            if (m_HappyTexture != null)
            {
                m_FaceMaterial.SetTexture("_MainTex", m_HappyTexture);
            }
            // The happy texture shows for 0.05 s, then the normal texture holds for a random 3 to
            // 8 s before the next swap.
            yield return new WaitForSeconds(0.05f);
            if (m_NormalTexture != null)
            {
                m_FaceMaterial.SetTexture("_MainTex", m_NormalTexture);
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 8f));
        }
    }

    public void Init(string mName, string happyName, string normalName)
    {
        // Because sharedMaterials is used, the swap shows on every renderer sharing that material;
        // the first material whose name contains mName is chosen.
        foreach (Material m in renderer.sharedMaterials)
        {
            if (m != null && m.name.Contains(mName))
            {
                m_FaceMaterial = m;
                break;
            }
        }
        if (m_FaceMaterial != null)
        {
            Singleton<AssetManager<Texture>>.instance.folder = "AvatarPart/Textures";
            // The bool in args tells OnLoadFinish which field gets the texture: true for happy,
            // false for normal.
            Singleton<AssetManager<Texture>>.instance.LoadAsset(this, happyName, OnLoadFinish, new object[] { true });

            Singleton<AssetManager<Texture>>.instance.folder = "AvatarPart/Textures";
            Singleton<AssetManager<Texture>>.instance.LoadAsset(this, normalName, OnLoadFinish, new object[] { false });
        }

    }
    void OnLoadFinish(Texture texture, object[] args)
    {
        bool isHapply = (bool)args[0];
        if (isHapply)
        {
            m_HappyTexture = texture;
        }
        else
        {
            m_NormalTexture = texture;
        }
    }



}
