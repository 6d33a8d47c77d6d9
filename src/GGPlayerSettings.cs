/*
 * Keeps the player's tutorial flag, level and chosen dart parts in one model. The model is read
 * from the JSON file on first access to Model and written back only when Save is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's settings, loaded from and saved to a file in the persistent data folder.
/// </summary>
public class GGPlayerSettings : BehaviourSingleton<GGPlayerSettings>
{
	public class DartProperty
	{
		public DartModelConfig.PartType type;
		public int activeIndex;
	}

	public class PlayerModel
	{
		public bool shownTutorial;
		public int level;
		public List<DartProperty> dartProperties = new List<DartProperty>();
	}

	/// <summary>
	/// Public fields are serialized as well as properties; the model classes hold only fields, so
	/// without IncludeFields the file would hold empty objects.
	/// </summary>
	static readonly JsonSerializerOptions options = new JsonSerializerOptions() { IncludeFields = true, WriteIndented = true };

	PlayerModel model;

	public static string filePath {
		get { return Path.Combine(Application.persistentDataPath, "playerSettings.json"); }
	}

	public PlayerModel Model {
		get {
			// Loaded once and cached: a missing file gives a fresh model at level 0, and later
			// changes to the file are not reread.
			if (model == null)
				model = File.Exists(filePath) ? JsonSerializer.Deserialize<PlayerModel>(File.ReadAllText(filePath), options) : new PlayerModel();
			return model;
		}
	}

	public void Save()
	{
		// Creates the folder if it is missing, since WriteAllText does not.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(filePath, JsonSerializer.Serialize(Model, options));
	}

	public int Level()
	{
		return Model.level;
	}

	public DartProperty DartPropertyForType(DartModelConfig.PartType type)
	{
		// A part type with no entry gets one with activeIndex 0, kept in the model, so the next
		// Save writes it.
		DartProperty property = Model.dartProperties.Find(p => p.type == type);
		if (property == null) {
			property = new DartProperty() { type = type };
			Model.dartProperties.Add(property);
		}
		return property;
	}
}
