using UnityEngine;

/// <summary>
/// Assets shipped with the scenes (Resources), asked for by file name with its extension.
/// </summary>
public static class SceneResources
{
	public static T load<T>( string fileName ) where T : Object
	{
		// Resources paths carry no extension: "x.gmbnrf.bytes" is the asset "x.gmbnrf".
		return Resources.Load<T>( System.IO.Path.ChangeExtension( fileName, null ) );
	}
}
