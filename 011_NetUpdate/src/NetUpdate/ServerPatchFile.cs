/*
 * Plain data holder for one patch file's name, size, date, version and selection state.
 */
using System;

namespace NetUpdate
{
	class ServerPatchFile
	{
		
		public string FileName {
			get;set;
		}
		public float FileSize {
			get;set;
		}
		public DateTime FileDate
		{
			get;set;
		}
		public string FileVersion {
			get;set;
		}
		/// <summary>
		/// Defaults to false, so each new instance starts unselected until set.
		/// </summary>
		public bool Selected
		{
			get;set;
		}=false;
		public ServerPatchFile()
		{
			
		}
	}
}
