/*
 * Declares a Feature value that pairs a name with a required flag, laid out sequentially; both
 * properties are set only through its constructor.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace VoxelBusters.Utility
{
    public class AndroidManifestGenerator
    {
		#region Structs
		
		[StructLayout(LayoutKind.Sequential)]
		public struct Feature
		{
			public Feature(string _name, bool _required)
			{
				Name		= _name;
				Required	= _required;
			}

			public	string	Name { get; private set; }
			public	bool	Required { get; private set; }
		}
		
		#endregion
    }
}
