// Stand-in for the TBE_3DCore 3D audio engine: its version, a licence that is never granted, and
// its sources, which are the TBSource components alive.
using UnityEngine;

namespace TBE_3DCore
{
	public static class TBEngine
	{
		public static int getVersionMajor ()
		{
			return 1;
		}

		public static int getVersionMinor ()
		{
			return 1;
		}

		public static int getVersionPatch ()
		{
			return 2;
		}

		public static string getLicenseStatus ()
		{
			return "NOT_LICENSED";
		}
	}

	public class TBSource : MonoBehaviour
	{
		public static int getNumberOfSources ()
		{
			return Player.objects.Sum (o => o.components.OfType<TBSource> ().Count ());
		}
	}
}
