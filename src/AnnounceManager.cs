/*
 * Holds the announcement banners. The streamReader setter parses a CSV text, keeps the rows marked
 * as shown, gives them a random order and then loads each banner's UIAtlas from an asset bundle in
 * persistentDataPath/AnnounceUnity. Loading runs as a chain of coroutines on StateUpdate, one
 * banner at a time, with _curLoadPicIndex as the shared cursor; isLoadFinish, isLoadDownFinish and
 * wwwInfo let callers follow progress. AddChannelInfo, the indexer and slots give direct access to
 * the same dictionary.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Collections;

public class AnnounceManager : StateManager<AnnounceManager>, ICollectionSingleton
{
	public bool isLoadFinish = false;
	
	/// <summary>
	/// Set only while a bundle request is pending, so callers can read its progress; null
	/// otherwise.
	/// </summary>
	public WWW wwwInfo;
	/// <summary>
	/// Key of the banner being loaded. Keys run from 0 to count-1, so the key also serves as a
	/// position.
	/// </summary>
	public int _curLoadPicIndex = 0;
	
	public int AnnounceIndex;
	public string picName;
	public int GoToState;
	public int order;
	public bool Show;
	public bool isLoadFromLocal = false;
	
	#region original information

	private Dictionary<int, AnnounceDetail> _AnnounceInfo = new Dictionary<int, AnnounceDetail>();

    /// <summary>
    /// Creates the slot when missing and overwrites its fields.
    /// </summary>
    public void AddChannelInfo(int bySlot, int AnnounceIndex,string picName,int GoToState, int order, bool Show)
    {
        // An existing slot keeps its loaded atlas, since only the listed fields are overwritten.
        if (!_AnnounceInfo.ContainsKey(bySlot))
        {
            _AnnounceInfo[bySlot] = new AnnounceDetail();
        }

        _AnnounceInfo[bySlot].AnnounceIndex = AnnounceIndex;
        _AnnounceInfo[bySlot].picName = picName;
        _AnnounceInfo[bySlot].GoToState = GoToState;
        _AnnounceInfo[bySlot].order = order;
        _AnnounceInfo[bySlot].Show = Show;
    }

    public void clear()
    {
        _AnnounceInfo.Clear();
    }

    public AnnounceDetail this[int bySlot]
    {
        get
        {
            // A missing slot returns null instead of throwing.
            return _AnnounceInfo.ContainsKey(bySlot) ? _AnnounceInfo[bySlot] : null;
        }
    }

    public List<int> slots
    {
        get
        {
            // Returns a new list on each call; changing it does not touch the dictionary.
            return new List<int>(_AnnounceInfo.Keys);
        }
    }
	
	public int AnnounceCount
	{
		get
		{
			return _AnnounceInfo.Count;
		}
	}
	
	#endregion

    public string streamReader
	{
		set
		{
			Dictionary<int, AnnounceDetail> announceInfo = new Dictionary<int, AnnounceDetail>();

			string[] headingContent = value.Split('\n');
			string[] contents = value.Split('\n');

			int headIndexInColumn = 0;
			int headIndexInAnnounceIndex = 1;
			int headIndexInpicName = 2;
			int headIndexInGoToState = 3;
			int headIndexInShow = 4;
            
            string[] sharedConfigs = new string[headingContent.Length - 1];
			int i = 1;
			int index = 0;
			for (; i != headingContent.Length; ++i)
			{
				if (string.IsNullOrEmpty(headingContent[i]))
				{
					break;
				}
                
				AnnounceDetail detail = new AnnounceDetail();
				contents = headingContent[i].Split(',');
				// Column 0 gives AnnounceIndex, column 1 the picture name, column 2 GoToState and
				// column 4 the show flag, where 1 means shown. int.Parse throws on a malformed
				// number.
				detail.AnnounceIndex = int.Parse(contents[headIndexInColumn]);
				detail.picName = contents[headIndexInAnnounceIndex];

                sharedConfigs[i - 1] = detail.picName;
				
                detail.GoToState = int.Parse(contents[headIndexInpicName]);
                // The order is random in 0..99, so banner order changes with each parse.
                detail.order = Random.Range(0, 100);
                detail.Show = int.Parse(contents[headIndexInShow]) == 1;

                detail.mine = "lalala";
                // Hidden rows take no key: rows that are shown, hidden, shown get keys 0 and 1.
                if (detail.Show)
                    announceInfo[index++] = detail;
			}

            List<KeyValuePair<int, AnnounceDetail>> infoList = new List<KeyValuePair<int, AnnounceDetail>>(announceInfo);

            infoList.Sort(delegate(KeyValuePair<int, AnnounceDetail> s1, KeyValuePair<int, AnnounceDetail> s2)
            {
                return s1.Value.order.CompareTo(s2.Value.order);
            });

            // The dictionary is refilled in ascending order value; each key keeps its value.
            _AnnounceInfo.Clear();
            foreach (KeyValuePair<int, AnnounceDetail> kvp in infoList)
            {
                _AnnounceInfo.Add(kvp.Key, kvp.Value);
            }

            // Loading starts at the first banner. With no shown rows nothing is loaded.
            _curLoadPicIndex = 0;
            // With no shown rows the load counts as finished at once and no coroutine starts.
            isLoadFinish = _AnnounceInfo.Count == 0;
            if (!isLoadFinish)
                StateUpdate.instance.StartCoroutine(loadBundleAnnouncePic());
		}
    }

    private IEnumerator loadBundleAnnouncePic()
    {
        string url = null;
        string path = null;
        bool isInterNet = false;     
        //save download file
        if (!Directory.Exists(Application.persistentDataPath + "/AnnounceUnity"))
        {
            Directory.CreateDirectory(Application.persistentDataPath+"/AnnounceUnity");
        }

		// Bundles are read from the local folder as picName.unity3d.
		url = "file:///" + Application.persistentDataPath + "/AnnounceUnity/" + _AnnounceInfo[_curLoadPicIndex].picName +".unity3d";		
		path = Application.persistentDataPath + "/AnnounceUnity/" + _AnnounceInfo[_curLoadPicIndex].picName;

		using (WWW www = new WWW(url))
        {
            wwwInfo = www;
            yield return www;
            wwwInfo = null;
            if (www.error == null)
            {
                if (isInterNet)
                {
					//1.saveAssetBundle to local
					if(File.Exists(path))
						File.Delete(path);
					
					if(!File.Exists(path))
					{
						File.WriteAllBytes(path + ".unity3d",www.bytes);
					}							
                }

                // The atlas asset has the same name as the picture.
                AssetBundleRequest request = www.assetBundle.LoadAsync(_AnnounceInfo[_curLoadPicIndex].picName, typeof(UIAtlas));

                _AnnounceInfo[_curLoadPicIndex].atlas = request.asset as UIAtlas;
                // Unload(false) frees the bundle but keeps the loaded atlas alive.
                www.assetBundle.Unload(false);
            }
            else
            {
                // A failed load leaves the atlas null and moves on to the next banner.
                LoadFileError();
            }
            // Each finished load starts the next one, so loads never overlap; the chain ends when
            // the cursor reaches the count.
            ++_curLoadPicIndex;
            if (_curLoadPicIndex >= _AnnounceInfo.Count)
            {
                isLoadFinish = true;
            }
            else
            {
                StateUpdate.instance.StartCoroutine(loadBundleAnnouncePic());
            }
        }
    }

    public string GetCurLoadPicName()
    {
        // Valid only while loading: after the last banner the cursor equals the count and this
        // lookup throws.
        return _AnnounceInfo[_curLoadPicIndex].picName;
    }

    /// <summary>
    /// True once every banner has been loaded; the loaded banners stay as they are.
    /// </summary>
    public bool isLoadDownFinish()
    {
        if (_curLoadPicIndex >= _AnnounceInfo.Count)
        {
            return true;
        }
        else
        {
            return false; 
        }
    }
    private void LoadFileError()
    {
    }  

	#region NestedType

    public class AnnounceDetail
    {  
        public int AnnounceIndex;
        public string picName;
        public int GoToState;
        public int order;
        public bool Show;
        public string mine;
        private UIAtlas _atlas;
        public UIAtlas atlas
        {
            get
            {
                return _atlas;
            }
            set
            {
                _atlas = value;
            }
        }
    }
	#endregion
}
