namespace GlobalInfo
{
	/// <summary>
	/// The two weapons a player switches between; in mission 4 the second one fires bazooka rounds.
	/// </summary>
	public enum WeaponType
	{
		White_Eage,
		Aoc
	}
}
