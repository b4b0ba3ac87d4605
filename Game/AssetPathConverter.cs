/// <summary>
/// Asset names to the paths of their bundles.
/// </summary>
public static class AssetPathConverter
{
	public const string UNITY3D_EXTENSION = ".unity3d";

	public static string convertUnity3dUrl( string assetName )
	{
		return assetName + UNITY3D_EXTENSION;
	}
}
