using System.Collections.Generic;
using UnityEngine;
using PMath;

/// <summary>
/// The textures and models handed to the 2D engine, keyed by the CRC32 of the asset name
/// ("x_1tex", "x.gmbnrf"); register() applies the set to the engine.
/// </summary>
public class E2dCoreBinder
{
	const int MODEL_MAX = 256;

	/// <summary>
	/// Names of a model kind's animations, layers and helpers. The model files here are blank
	/// placeholders, so a kind has none.
	/// </summary>
	public class ModelKindInfo
	{
		public Dictionary<string, int> AnimNameIdMap = new Dictionary<string, int>();
		public Dictionary<string, int> LayerNameIdMap = new Dictionary<string, int>();
		public Dictionary<string, int> HelperNameIdMap = new Dictionary<string, int>();
	}

	public class RawModelFileData
	{
		public struct HelperDataBlock
		{
			public float posX, posY, posZ, rot;
		}
		public unsafe struct HelperHeaderBlock
		{
			public HelperDataBlock* data;
		}
	}

	private Dictionary<uint, Texture2D> textures_ = new Dictionary<uint, Texture2D>();
	private Dictionary<uint, ModelKindInfo> models_ = new Dictionary<uint, ModelKindInfo>();
	private E2d.ModelBinder modelBinder_ = new E2d.ModelBinder(MODEL_MAX);

	/// <summary>
	/// The engine's model slots, for E2dModel.setup.
	/// </summary>
	public E2d.ModelBinder ModelBinder
	{
		get { return modelBinder_; }
	}

	public void addTexture(Texture2D texture)
	{
		textures_[CRC32.compute(texture.name)] = texture;
	}

	public void addModel(TextAsset model)
	{
		models_[CRC32.compute(model.name)] = new ModelKindInfo();
	}

	public void removeTexture(uint nameHash)
	{
		textures_.Remove(nameHash);
	}

	public void removeModel(uint nameHash)
	{
		models_.Remove(nameHash);
	}

	public ModelKindInfo getModelKindInfo(uint nameHash)
	{
		ModelKindInfo info;
		return models_.TryGetValue(nameHash, out info) ? info : null;
	}

	public void register()
	{
		modelBinder_.setModels(models_.Keys);
	}

	public void clear()
	{
		textures_.Clear();
		models_.Clear();
		register();
	}
}
