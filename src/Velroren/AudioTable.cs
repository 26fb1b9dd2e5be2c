/*
 * Pairs a name with an integer flag and holds channel and flag constants; CH_ZIN derives as CH_SE
 * + CH_SE_MAX = 1 + 3 = 4.
 */
namespace Velroren	{
	public class AudioTable {
		public string	name;
		public int		flg;

		// コンストラクタ
		public AudioTable(string _name, int _flg) {
			name = _name;
			flg  = _flg;
		}

		public static readonly int		CH_BGM		= 0;
		public static readonly int		CH_SE		= 1;
		public static readonly int		CH_SE_MAX	= 3;
		public static readonly int		CH_ZIN		= CH_SE + CH_SE_MAX;

		public static readonly int		AFLG_NULL	= 0;
		public static readonly int		AFLG_SE		= 1;
		public static readonly int		AFLG_BGM	= 2;
		public static readonly int		AFLG_VOI	= 3;
	}
}
