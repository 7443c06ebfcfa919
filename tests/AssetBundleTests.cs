/*
 * One test runs the helpers in turn against a fresh temporary folder. It writes a bundle file,
 * reads it back and hashes it, then checks how paths are built against that real file. The finally
 * block removes the folder even when an assertion fails.
 */
using System;
using System.IO;
using Cymetec;
using Xunit;

/// <summary>
/// The asset bundle tools: the asset list as JSON, the manifest and bundle paths, file read and
/// write, and MD5 (job 37; the bundle load itself is in FlowTests).
/// </summary>
public class AssetBundleTests
{
	[Fact]
	public void AssetBundleHelpersListPathsReadWriteAndHash()
	{
		Assert.Equal("[{\"path\":\"Assets/Scenes/MenuScene.unity\",\"name\":\"MenuScene\"}]",
			AssetBundleConstants.GetAssetsArrayJson(new string[] { "Assets/Scenes/MenuScene.unity" }));

		string root = Path.Combine(Path.GetTempPath(), "bundles-" + Guid.NewGuid().ToString("N"));
		try
		{
			string bundle = Path.Combine(root, "nested", "PirateParadise.unity3d");
			Assert.True(AssetBundleHelper.WriteFile(bundle, "abc"));
			Assert.Equal("abc", AssetBundleHelper.ReadFileToString(bundle));
			Assert.Null(AssetBundleHelper.ReadFileToString(Path.Combine(root, "missing")));
			// The expected value is the lowercase hex MD5 of the three bytes written above, and
			// the byte-array overload must give the same result as the path overload.
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", AssetBundleHelper.ComputeAssetBundleMD5(bundle));
			Assert.Equal(AssetBundleHelper.ComputeAssetBundleMD5(bundle), AssetBundleHelper.ComputeAssetBundleMD5(File.ReadAllBytes(bundle)));

			AssetLoader_Bundle loader = new AssetLoader_Bundle { bundleName = "PirateParadise.unity3d" };
			Assert.Equal("file://" + bundle, AssetBundleHelper.GetBundlePath(loader, Path.Combine(root, "nested")));
			Assert.Equal("http://assets/PirateParadise.unity3d", AssetBundleHelper.GetBundlePath(loader, "http://assets"));
			Assert.ThrowsAny<Exception>(() => AssetBundleHelper.GetBundlePath(loader, root));

			AssetBundleHelper.WriteFile(Path.Combine(root, "g1_manifest_Android.json"), "{}");
			Assert.Equal(Path.Combine(root, "g1_manifest_Android.json"), AssetBundleHelper.GetAssetManifestPath("g1", MobilePlatform.Android, root));
			// No Ios manifest file was written, so this lookup is expected to throw.
			Assert.ThrowsAny<Exception>(() => AssetBundleHelper.GetAssetManifestPath("g1", MobilePlatform.Ios, root));
		}
		finally
		{
			Directory.Delete(root, true);
		}
	}
}
