/*
 * On Awake, requests every adult male and female idle clip from "Motion/" through AssetManager,
 * with this component as the owner. On destroy it unloads each same name with the same callback.
 * The callback is empty, so the load requests themselves are all this component does.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 预加载空闲动作
/// </summary>
public class PreloadIdleMotion : MonoBehaviour {

    List<string> m_CacheMotionNames = new List<string>();
    private void Awake()
    {
        
            string[] maleIdleList = MotionConfig.GetIdleAnimNames(Gender.Male, false);
            string[] femaleIdleList = MotionConfig.GetIdleAnimNames(Gender.Female, false);

            m_CacheMotionNames.AddRange(maleIdleList);
            m_CacheMotionNames.AddRange(femaleIdleList);

            // The folder is set on the shared AssetManager instance before loading and stays set
            // afterward.
            AssetManager<AnimationClip>.instance.folder = "Motion/";
            foreach (string name in m_CacheMotionNames)
            {
                AssetManager<AnimationClip>.instance.LoadAsset(this, name, OnMotionLoadFinish);
            }
        


    }
    private void OnDestroy()
    {
            foreach (string name in m_CacheMotionNames)
             {
                 AssetManager<AnimationClip>.instance.Unload(name, OnMotionLoadFinish);
             }
        
    }

    //预加载成功
    private void OnMotionLoadFinish(AnimationClip asset, object[] args)
    {
    }
}
