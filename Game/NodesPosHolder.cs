using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The nodes (child objects) of an animated object by name, gathered once, for their positions.
/// </summary>
public class NodesPosHolder : MonoBehaviour
{
	Dictionary<string, Transform> nodes_ = null;

	/// <summary>
	/// The node's world position; zero when no node has that name.
	/// </summary>
	public Vector3 this[string name]
	{
		get
		{
			if ( null == nodes_ )
			{
				nodes_ = new Dictionary<string, Transform>();
				foreach ( var t in GetComponentsInChildren<Transform>( true ) )
				{
					if ( !nodes_.ContainsKey( t.gameObject.name ) )
						nodes_.Add( t.gameObject.name, t );
				}
			}
			Transform node;
			return nodes_.TryGetValue( name, out node ) ? node.position : Vector3.zero;
		}
	}
}
