/*
 * Plays visual effects on request through the PlayEffect event, which it listens to while enabled.
 * Each request loads a prefab through the shared AssetManager with its own load callback. These
 * callbacks are chained per effect name, and each one is unloaded when its instance is destroyed.
 * On load, the instance is parented, positioned and tracked. It is then destroyed after a fixed
 * duration or once its particles, tweens and animations stop, unless the request turns unloading
 * off. On destroy, any instances still alive are removed, and every callback still registered is
 * unloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

//跳舞特效类
public class DanceEffect : MonoBehaviour
{
    /// <summary>
    /// effects holds live instances. assets maps an effect name to a multicast delegate of its
    /// pending callbacks, and the length of its invocation list is that name's reference count.
    /// </summary>
    class EffectData
    {
        public List<GameObject> effects = new List<GameObject>();
        public Dictionary<string, AssetManager<GameObject>.OnLoadFinish> assets = new Dictionary<string, AssetManager<GameObject>.OnLoadFinish>();
    }

    public string[] extraFields;                                           //附加字段
    public GameObject[] extraItems;                                        //附加游戏对象

    EffectData _effectData = new EffectData();

    void OnEnable()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.PlayEffect, PlayEffect);
    }

    void OnDisable()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.PlayEffect, PlayEffect);
    }

    /// <summary>
    /// Each remaining callback is unloaded once, using the part of the name after the last "/" as
    /// the asset name. For example, "fx/stage/spark" gives "spark".
    /// </summary>
    void OnDestroy()
    {
        foreach (var item in _effectData.effects)
        {
            if (item != null)
            {
                DestroyImmediate(item);
            }
        }
        _effectData.effects.Clear();

        foreach (var item in _effectData.assets.Keys)
        {
            foreach (AssetManager<GameObject>.OnLoadFinish onLoadFinish in _effectData.assets[item].GetInvocationList())
            {
                string effectName = item.Substring(item.LastIndexOf("/") + 1);
                AssetManager<GameObject>.instance.Unload(item, effectName, onLoadFinish);
            }
        }
    }

    /// <summary>
    /// args[0] must be a JSON string with effectFolder and effectName. Any further args are objects
    /// that the JSON's parent_index and call_back keys can point at.
    /// </summary>
    void PlayEffect(params object[] args)
    {
        string json = (string)args[0];
        JsonData jdata = JsonMapper.ToObject(json);
        string effectFolder = jdata["effectFolder"].ToString();
        string effectName = jdata["effectName"].ToString();
        string assetName = effectName.Substring(effectName.LastIndexOf("/") + 1);
        AssetManager<GameObject>.OnLoadFinish onEffectLoadFinish = CreateEffectLoadFinishHandler(effectName);
        //引用计数
        if (_effectData.assets.ContainsKey(effectName))
        {
            _effectData.assets[effectName] += onEffectLoadFinish;
        }
        else
        {
            _effectData.assets.Add(effectName, onEffectLoadFinish);
        }
        //带上回调拷贝参数
        object[] copyArgs = new object[args.Length + 1];
        // The callback is appended as the last argument so that the load handler can find its own
        // delegate and later unload exactly that one.
        Array.Copy(args, copyArgs, args.Length);
        copyArgs[args.Length] = onEffectLoadFinish;
        // The folder is set on the shared AssetManager right before LoadAsset, so the load uses
        // this request's folder.
        AssetManager<GameObject>.instance.folder = effectFolder;
        AssetManager<GameObject>.instance.LoadAsset(this, effectName, assetName, onEffectLoadFinish, copyArgs);
    }

    AssetManager<GameObject>.OnLoadFinish CreateEffectLoadFinishHandler(string effectName)
    {
        AssetManager<GameObject>.OnLoadFinish onEffectLoadFinish = (asset, args) =>
        {
            string json = (string)args[0];//与PlayEffect传入回调参数匹配
            AssetManager<GameObject>.OnLoadFinish onFinish = (AssetManager<GameObject>.OnLoadFinish)args[args.Length - 1];
            JsonData jdata = JsonMapper.ToObject(json);
            // parent_index and call_back index the caller's original args; the JSON string is
            // index 0. The effect is parented to the indexed object, or to this object when none is given.
            GameObject parent = jdata.ContainsKey("parent_index") ? (GameObject)args[jdata["parent_index"].ToInt()] : this.gameObject;
            // An optional layer is applied to the instance and all of its descendants.
            GameObject effect = jdata.ContainsKey("layer") ? LoadEffect(asset, parent, jdata["layer"].ToInt()) : LoadEffect(asset, parent);
            // When parented, offset is added to the prefab's local position. Without a parent, pos
            // sets the world position instead.
            if (jdata.ContainsKey("parent_index"))
            {
                if (jdata.ContainsKey("offset"))
                {
                    float x = jdata["offset"]["x"].ToFloat();
                    float y = jdata["offset"]["y"].ToFloat();
                    float z = jdata["offset"]["z"].ToFloat();
                    effect.transform.localPosition += new Vector3(x, y, z);
                }
            }
            else if (jdata.ContainsKey("pos"))
            {
                float x = jdata["pos"]["x"].ToFloat();
                float y = jdata["pos"]["y"].ToFloat();
                float z = jdata["pos"]["z"].ToFloat();
                effect.transform.position = new Vector3(x, y, z);
            }

            _effectData.effects.Add(effect);

            //回调描边
            if (jdata.ContainsKey("call_back"))
            {
                int index = jdata["call_back"].ToInt();
                EventCallBack cb = (EventCallBack)args[index];
                cb(effect);
            }

            // Unloading happens unless "unload" is present and false. A kept instance stays in
            // effects and its callback stays registered until OnDestroy.
            if (!jdata.ContainsKey("unload") || jdata["unload"].ToBoolean())
            {
                if (jdata.ContainsKey("duration"))
                {
                    float time = jdata["duration"].ToFloat();
                    StartCoroutine(UnloadWairForSeconds(effect, effectName, onFinish, time));
                }
                else
                {
                    StartCoroutine(UnloadWhenPlayFinish(effect, effectName, onFinish));
                }
            }
        };

        return onEffectLoadFinish;
    }

    /// <summary>
    /// Looping is switched off and then each system is awaited in turn, one frame per check.
    /// Particles are awaited first, then tweens (made one-shot) until disabled, then animations
    /// (set to play once).
    /// </summary>
    IEnumerator UnloadWhenPlayFinish(GameObject effect, string effectName, AssetManager<GameObject>.OnLoadFinish onEffectLoadFinish)
    {
        ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem effectSystem in particleSystems)
        {
            effectSystem.loop = false;
        }

        foreach (ParticleSystem effectSystem in particleSystems)
        {
            while (effectSystem.isPlaying)
            {
                yield return 1;
            }
        }

        UITweener[] tweens = effect.GetComponentsInChildren<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.style = UITweener.Style.Once;
        }

        foreach (UITweener tween in tweens)
        {
            while (tween.enabled)
            {
                yield return 1;
            }
        }


        Animation[] animations = effect.GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            animation.wrapMode = WrapMode.Once;
        }

        foreach (Animation animation in animations)
        {
            while (animation.isPlaying)
            {
                yield return 1;
            }
        }

        DestroyEffect(effect, effectName, onEffectLoadFinish);
    }

    IEnumerator UnloadWairForSeconds(GameObject effect, string effectName, AssetManager<GameObject>.OnLoadFinish onEffectLoadFinish, float duration)
    {
        yield return new WaitForSeconds(duration);
        DestroyEffect(effect, effectName, onEffectLoadFinish);
    }

    GameObject LoadEffect(GameObject asset, GameObject parent, int layer)
    {
        GameObject effect = LoadEffect(asset, parent);
        AttachLayer(effect.transform, layer);
        return effect;
    }

    /// <summary>
    /// Setting parent keeps the world position, so the prefab's local position, rotation and scale
    /// are reapplied to keep its placement relative to the new parent.
    /// </summary>
    GameObject LoadEffect(GameObject asset, GameObject parent)
    {
        Vector3 localPosition = asset.transform.localPosition;
        Vector3 localRotation = asset.transform.localEulerAngles;
        Vector3 localScale = asset.transform.localScale;
        GameObject effect = Instantiate(asset) as GameObject;
        effect.transform.parent = parent.transform;
        effect.transform.localPosition = localPosition;
        effect.transform.localEulerAngles = localRotation;
        effect.transform.localScale = localScale;
        return effect;
    }

    void AttachLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        for (int i = 0; i != root.childCount; ++i)
        {
            Transform child = root.GetChild(i);
            AttachLayer(child, layer);
        }
    }

    /// <summary>
    /// Removes only this request's callback, and drops the name from assets when no callbacks
    /// remain.
    /// </summary>
    void DestroyEffect(GameObject effect, string effectName, AssetManager<GameObject>.OnLoadFinish onEffectLoadFinish)
    {
        DestroyImmediate(effect);
        _effectData.effects.Remove(effect);
        string assetName = effectName.Substring(effectName.LastIndexOf("/") + 1);//获取资源名称
        if (_effectData.assets.ContainsKey(effectName))
        {
            _effectData.assets[effectName] -= onEffectLoadFinish;
            if (_effectData.assets[effectName] == null)
            {
                _effectData.assets.Remove(effectName);
            }
        }
        AssetManager<GameObject>.instance.Unload(effectName, assetName, onEffectLoadFinish);
    }
}
