/*
 * Static helpers for asset bundle files: console logging, building paths under a root folder that
 * defaults to Application.streamingAssetsPath, reading and writing text files, and MD5 hashing of
 * bundle contents as lowercase hex. The two path methods throw when a local file is missing. They
 * let paths beginning with "http" through unchecked, since File.Exists cannot see those.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;


namespace Cymetec
{
public class AssetBundleHelper 
{
    /// <summary>
    /// An 80-character line of dashes, printed by LogSeperator.
    /// </summary>
    private static string seperator = string.Empty.PadRight(80,'-');

    public static void Log(string message)
    {        
        System.Console.WriteLine(message);
    }

    public static void LogWarning(string message)
    {        
        System.Console.WriteLine(">>> WARNING: "+message);
    }

    public static void LogError(string message)
    {        
        System.Console.WriteLine(">>> ERROR: "+message);
    }

    public static void LogSeperator()
    {
        Log(seperator);
    }

    /// <summary>
    /// Builds &lt;root&gt;/&lt;gameId&gt;_manifest_&lt;platform&gt;.json; gameId "g" with Android
    /// gives "g_manifest_Android.json" under streamingAssetsPath when assetRoot is null or empty,
    /// and a null platform prints as an empty string, giving "g_manifest_.json".
    /// </summary>
    public static string GetAssetManifestPath(string gameId, MobilePlatform? platform, string assetRoot)
    {        
        string rootFolder = string.Empty;
        if(assetRoot == null || assetRoot.Equals(string.Empty))
            rootFolder = Application.streamingAssetsPath;
        else
            rootFolder = assetRoot;
        
        string manifestPath  = Path.Combine(rootFolder,gameId+"_manifest_"+ platform.ToString()+".json"); 
        if(!File.Exists(manifestPath) && !manifestPath.StartsWith("http")) 
        {
            throw new System.Exception("ERROR: Game Manifest file " + manifestPath + " not found!!!");
        }            
        return manifestPath;
    }

    public static string GetAssetManifestPath(string gameId, MobilePlatform? platform)
    {        
        return GetAssetManifestPath(gameId, platform, null);
    }

    public static void CreateDir(string dir)
    {
        if (!Directory.Exists(dir))
        {
            Log("Output dir does not exist; creating " + dir);
            Directory.CreateDirectory(dir);
        }
    }

    public static string GetBundlePath(AssetLoader_Bundle bundleData, string assetRoot)
    {
        return GetBundlePath(bundleData,assetRoot,true);
    }

    public static string GetBundlePath(AssetLoader_Bundle bundleData, string assetRoot, bool prefixWithFile)
    {        
        string rootFolder = string.Empty;
        if(assetRoot == null || assetRoot.Equals(string.Empty))
	    rootFolder = Application.streamingAssetsPath;
        else
            rootFolder = assetRoot;
        
        string bundlePath = Path.Combine(rootFolder,bundleData.bundleName);         

        if(!File.Exists(bundlePath) && !bundlePath.StartsWith("http"))
        {
            throw new System.Exception("Bundle not found :"+bundlePath);
        }
        if(prefixWithFile && !bundlePath.StartsWith("http"))
        {
            return "file://"+bundlePath;
        }
        else
            return bundlePath;
    }
    

    /// <summary>
    /// Returns null instead of throwing when the file can't be opened or read, logging the reason
    /// through Unity's Debug log rather than the Console used by Log.
    /// </summary>
    public static string ReadFileToString(string path)
    {
        try{
            StreamReader streamReader = new StreamReader(path);
            string text = streamReader.ReadToEnd();
            streamReader.Close();
            return text;
        }
        catch(System.Exception ex)
        {
            Debug.LogError("Error reading file: "+path+": "+ex.Message);
            return null;
        }
    }


    /// <summary>
    /// The parent folder is created first because File.CreateText fails on a path whose directory
    /// does not exist; the result is false if writing throws.
    /// </summary>
    public static bool WriteFile(string path,string contents)
    {   
        //make sure the folders exist 
        FileInfo fileInfo = new FileInfo(path);
        AssetBundleHelper.CreateDir(fileInfo.Directory.ToString());
        //write the file
        var streamWriter = File.CreateText(path);
	
		try{			
	        streamWriter.Write(contents);
			streamWriter.Close();
			Debug.Log("File Saved: "+path +"\n"+contents);
			return true;
		}
		catch(System.Exception ex)
		{
			streamWriter.Close();
			Debug.LogError("Error writing file: "+ex.Message);
			return false;
		}
    }

    public static string ComputeAssetBundleMD5(string filePath)
    {
        if (!File.Exists(filePath))
        {
            throw new System.Exception("AssetBundleHelper.ComputeAssetBundleMD5 - File does not exist: "+filePath);
        }

        FileInfo fi = new FileInfo(filePath);
        // FileShare.ReadWrite lets the hash be taken while another handle still has the file open
        // for writing.
        FileStream fsAB = System.IO.File.Open(fi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		
		byte[] hash = md5.ComputeHash(fsAB);
        fsAB.Close();		

        return ByteArrayToHexString(hash);
    }    

    /// <summary>
    /// Hashes an in-memory bundle the same way as the file overload, so equal contents give equal
    /// strings.
    /// </summary>
    public static string ComputeAssetBundleMD5(byte[] bytes)
    {
        Stream s = new MemoryStream(bytes);		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();		
		byte[] hash = md5.ComputeHash(s);

        return ByteArrayToHexString(hash);
    }    

    /// <summary>
    /// Formats each byte as two lowercase hex digits, so byte 10 gives "0a" and a 16-byte MD5 hash
    /// becomes a 32-character string.
    /// </summary>
    private static string ByteArrayToHexString(byte[] arrInput)
    {
        System.Text.StringBuilder sOutput = new System.Text.StringBuilder(arrInput.Length);
        for (int i = 0; i < arrInput.Length; i++)
        {
        	sOutput.Append(arrInput[i].ToString("x2"));  
        }        
        return sOutput.ToString();
    }

    public static MobilePlatform GetRuntimeMobilePlatform()
    {        
        return MobilePlatform.Android;
    }
}
}
