namespace AutoGenerate.Type
{
	/// <summary>
	/// Buildings villagers walk to, compared with a building's BuildingType. Barracks has its
	/// BuildingType value; no BuildingType is a spell or magical factory, so those two match no
	/// building.
	/// </summary>
	public enum TName
	{
		Barracks = 8,
		SpellFactory = 101,
		MagicalFactory = 102,
	}
}
