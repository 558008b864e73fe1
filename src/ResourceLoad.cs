/*
 * Loads a prefab named under basePath and attaches it as a child of this object, swapping it
 * whenever resourceName changes. Avatar2D paths turn an item code into an icon-based asset name
 * and load asynchronously, shrinking assets not ending in "_s" while loaded. Dynamic paths load
 * asynchronously from the Data folder. All other paths load synchronously. Async results arrive in
 * OnLoadFinish, which unloads any result whose name no longer matches; loadFinish tells whether
 * the latest request finished.
 */
using UnityEngine;
using System;

[AddComponentMenu("UI/Resource/Resource Load")]
public class ResourceLoad : MonoBehaviour
{
	public string basePath;
	class ResourceData
	{
		public bool loadFinish = false;
		public string resourceNameDirect;
	}

	ResourceData data = new ResourceData();

	string _resourceName;
	GameObject _child;

	public bool adjustDepth;
	public bool dynamic; //不能显示cache过的内存.

	public string[] extraFields;
	public GameObject[] extraItems;


	public string resourceName
	{
		get
		{
			return _resourceName;
		}
		set
		{
			// Compares with the name last passed in, not the mapped asset name, so setting the
			// same item code again does nothing.
			if ( data.resourceNameDirect != value )
			{
				Refresh(value);
			}
		}
	}

	public string resourceNameDirect
	{
		get
		{
			return data.resourceNameDirect;
		}
	}

	public bool loadFinish
	{
		get
		{
			return data.loadFinish;
		}
	}

	void OnDestroy()
	{
		data.loadFinish = false;
		if( ! string.IsNullOrEmpty( _resourceName ) )
		{
			if( basePath == "Avatar2D/" || dynamic )
			{
				Singleton<LogManager>.instance.DebugLog("Destroy 1" + _child);
				if( _child != null )
				{
					DestroyImmediate( _child );
				}

				Singleton<LogManager>.instance.DebugLog("Unload 1:" + _resourceName);
				Singleton<AssetManager<GameObject>>.instance.Unload( basePath + _resourceName, _resourceName, OnLoadFinish );
			}
		}
	}

	void OnLoadFinish( GameObject asset, object[] args )
	{
		// args[0] is the asset name Refresh passed as the last LoadAsset argument. A mismatch
		// means resourceName moved on while this load was pending, so the asset is unloaded
		// instead of shown.
		string name = (string)args[0];

		if( name != _resourceName )
		{
			if( basePath == "Avatar2D/" && ! name.EndsWith("_s") )
			{
				Vector3 tmpVector3 = transform.localScale ;
				// 1.2075472 is 1/0.828125, undoing the shrink Refresh applied when this non "_s"
				// avatar load began.
				tmpVector3 *= 1.2075472f;
				tmpVector3.z = 1;
				transform.localScale = tmpVector3;
			}
			Singleton<LogManager>.instance.DebugLog("Unload 2:" + name);
			Singleton<AssetManager<GameObject>>.instance.Unload( basePath + name, name, OnLoadFinish );
		}
		else
		{
			_child = Resource.LoadGameObject( asset, gameObject, adjustDepth );
		}

		if( _child != null )
		{
			UIPanelColor pannelColor = NGUITools.FindInParents<UIPanelColor>( gameObject );
			if( pannelColor != null )
			{
				pannelColor.refresh = true;
			}
		}
		// Set even for a discarded stale result.
		data.loadFinish = true;
	}
	
	public void Refresh( string name )
	{
		string assetName = name;
		// For Avatar2D a numeric name is an item code. A code of 0 or an unknown code returns
		// early and keeps the current child. A code for an item in the bag is replaced through
		// itemInfo[quality-1]. The asset name is the icon text before its first underscore, e.g.
		// icon "123_s" gives "123". Non-numeric names pass through unchanged.
		if ( ! string.IsNullOrEmpty( name ) && basePath == "Avatar2D/" )
		{
			int itemCode = 0;
			if(int.TryParse(name ,out itemCode)){
				if(itemCode == 0){
					return ;
				}
				var itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
				if(itemInfo == null)
					return ;
				BagInformation info = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
				if(info != null)//在背包中的
				{
					int itemcodenew = itemInfo[info.GetQuality()-1];
					itemInfo = Singleton<ItemInformationManager>.instance[itemcodenew];		
					if(itemInfo == null)					
						return ;
				}
				assetName = itemInfo.icon.Split('_')[0];
			}
			// No reload when the mapped asset name equals the current one; resourceNameDirect is
			// then left as it was.
			if( _resourceName == assetName)
				return ;
		}

		// The old child is destroyed before its asset is unloaded, so nothing still uses it.
		if( ! string.IsNullOrEmpty( _resourceName ) )
		{
			Singleton<LogManager>.instance.DebugLog("Destroy 3" + _child);
			if( _child != null )
			{
				DestroyImmediate( _child );
			}
		}

		if( ! string.IsNullOrEmpty( _resourceName ) )
		{
			if( basePath == "Avatar2D/" || dynamic )
			{
				// Restores the scale shrunk when the outgoing avatar was loaded.
				if( basePath == "Avatar2D/" && ! _resourceName.EndsWith("_s") )
				{
					Vector3 tmpVector3 = transform.localScale ;
					tmpVector3 *= 1.2075472f;
					tmpVector3.z = 1;
					transform.localScale = tmpVector3;
				}

				data.loadFinish = false;
				Singleton<LogManager>.instance.DebugLog("Unload 3:" + assetName);
                Singleton<AssetManager<GameObject>>.instance.Unload(basePath + _resourceName, _resourceName, OnLoadFinish);
			}
		}

		// Both names are stored before the empty check, so an empty name clears the cell and
		// leaves no child.
		_resourceName = assetName;
		data.resourceNameDirect = name;

		if( string.IsNullOrEmpty( assetName ) ) return ;

		data.loadFinish = false;
		if( basePath == "Avatar2D/" )
		{
			if( ! assetName.EndsWith("_s") )
			{
				Vector3 tmpVector3 = transform.localScale ;
				// Non "_s" avatars are scaled by 0.828125 while shown. Both unload paths multiply
				// by 1.2075472 to restore the scale.
				tmpVector3 *= 0.828125f;
				tmpVector3.z = 1;
				transform.localScale = tmpVector3;
			}

    		// folder is shared state on the asset manager singleton, so it is set right before
    		// every asynchronous load.
    		Singleton<AssetManager<GameObject>>.instance.folder = string.Empty;
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, basePath + assetName, assetName, OnLoadFinish, assetName);
		}
		else if( dynamic )
		{
			Singleton<AssetManager<GameObject>>.instance.folder = "Data";
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, basePath + assetName, assetName, OnLoadFinish, assetName);
		}
		else
		{
			// The synchronous path has a child at once and marks the load finished here.
			_child = Resource.LoadGameObject( basePath + assetName, gameObject, adjustDepth );
			data.loadFinish = true;
		}
	}
}
