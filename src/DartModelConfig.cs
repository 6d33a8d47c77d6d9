using System.Collections.Generic;

/// <summary>
/// The dart parts a player can choose from; each look of a part changes how hard the dart is to aim.
/// </summary>
public class DartModelConfig
{
	public enum PartType
	{
		Barrel,
		Shaft,
		Flight
	}

	public class ModelLook
	{
		public string name;
		public float difficultyMult = 1f;
	}

	public class DartPart
	{
		public PartType type;
		public List<ModelLook> looks = new List<ModelLook>();

		public ModelLook GetLook(int index)
		{
			return looks[index];
		}
	}

	public static readonly DartModelConfig instance = new DartModelConfig();

	public List<DartPart> dartModels = new List<DartPart>() {
		new DartPart() { type = PartType.Barrel, looks = { new ModelLook() { name = "Brass" } } },
		new DartPart() { type = PartType.Shaft, looks = { new ModelLook() { name = "Nylon" } } },
		new DartPart() { type = PartType.Flight, looks = { new ModelLook() { name = "Standard" } } }
	};
}
