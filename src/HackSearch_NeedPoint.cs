public partial class HackSearch
{
	/// <summary>
	/// The cost of one level of a stat (type 0 attack, 1 defence, 2 speed, 3 strength): the
	/// formula of Popup_Info.Level_NeedPoint with the level given instead of read.
	/// </summary>
	int Level_NeedPoint(int type, int level)
	{
		int NeedPoint = 0 + (int)(0 * (level + 5) * (0.48 - (type * 0.1)));

		return NeedPoint;
	}
}
