/*
 * Downloads one asset bundle, named after its bundle ID, through Unity's versioned cache and
 * stores any download error on the component; Course_Default is skipped.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleData : MonoBehaviour 
{
	public string error;
	public int version;

	public AssetBundleConstants.AssetBundleID bundleID;

	private string url = "http://assets.example/appservices/";

	public string AssetBundleName
	{
		get
		{
			return bundleID.ToString();
		}
	}

	public IEnumerator LoadAssetBundle()
	{
		//For the default one, do nothing
		if(bundleID != AssetBundleConstants.AssetBundleID.Course_Default)
		{
			error = null;
			while(!Caching.ready)
			{
				yield return null;
			}
	
			// A cached copy stored under the same version number is reused instead of being
			// downloaded again.
			WWW www = WWW.LoadFromCacheOrDownload(url + bundleID.ToString() + ".unity3d",version);
			while (!www.isDone)
			{
				yield return null;
			}
			error = www.error;	
			if(www.error != null)
			{
				Debug.LogError("WWW download had an error:" + www.error);
			}
		}
	}
}
