using System;

namespace ViewModel
{
	/// <summary>
	/// Local video format.
	/// 支持2D,3D,平面,球面,
	/// </summary>
	[System.Serializable]
	public class LocalVideoFormat
	{
		/// <summary>
		/// Format holds independent bit flags: TB=1, 3D=2, 180=4, VR=8. For example, 3D top-bottom
		/// 180 VR is 1|2|4|8 = 15. A cleared bit means SBS, 2D, 360 or normal.
		/// </summary>
		private const int DEFAULT_FORMAT = 0;
		private const int FORMAT_TB = 1;
		private const int FORMAT_3D = 2;
		private const int FORMAT_180 = 4;
		private const int FORMAT_VR = 8;
		public int Format;

		/// <summary>
		/// Only one handler is kept; setting a new one replaces the old one.
		/// </summary>
		Action<LocalVideoFormat> onDataChangeHandler;

			
		/// <summary>
		/// Sets the on data change handler.
		/// </summary>
		/// <value>The on data change handler.</value>
		public Action<LocalVideoFormat> OnDataChangeHandler
		{
			// Assigning null turns off change notification.
			set{ this.onDataChangeHandler = value; }
		}

		private void OnDataChange()
		{
			if (onDataChangeHandler != null)
			{
				onDataChangeHandler.Invoke(this);
			}
		}

		/// <summary>
		/// Sets the format.
		/// </summary>
		/// <param name="format">Format.</param>
		public void SetFormat(int format)
		{
			Format = format;
			OnDataChange();
		}

		/// <summary>
		/// Gets the format.
		/// </summary>
		/// <returns>The format.</returns>
		public int GetFormat()
		{
			return Format;
		}

		/// <summary>
		/// Sets the tb.
		/// </summary>
		public void SetTB()
		{
			// Each setter changes only its own bit and fires the handler even when the bit was
			// already set.
			Format |= FORMAT_TB;
			OnDataChange();
		}

		/// <summary>
		/// Sets the SBS.
		/// </summary>
		public void SetSBS()
		{
			Format &= ~FORMAT_TB;
			OnDataChange();
		}

		/// <summary>
		/// Set3s this instance.
		/// </summary>
		public void Set3D()
		{
			Format |= FORMAT_3D;
			OnDataChange();
		}

		/// <summary>
		/// Set2s this instance.
		/// </summary>
		public void Set2D()
		{
			Format &= ~FORMAT_3D;
			OnDataChange();
		}

		/// <summary>
		/// Set180s the VR.
		/// </summary>
		public void Set180VR()
		{
			Format |= FORMAT_180;
			OnDataChange();
		}

		/// <summary>
		/// Set360s the VR.
		/// </summary>
		public void Set360VR()
		{
			// 360 is the absence of the 180 bit, so this is only meaningful when the VR bit is
			// also set.
			Format &= ~FORMAT_180;
			OnDataChange();
		}

		/// <summary>
		/// Sets the VR.
		/// </summary>
		public void SetVR()
		{
			Format |= FORMAT_VR;
			OnDataChange();
		}

		/// <summary>
		/// Sets the normal.
		/// </summary>
		public void SetNormal()
		{
			Format &= ~FORMAT_VR;
			OnDataChange();
		}

		/// <summary>
		/// Is the VR.
		/// </summary>
		/// <returns><c>true</c>, if VR was ised, <c>false</c> otherwise.</returns>
		public bool IsVR()
		{
			return (Format & FORMAT_VR) == FORMAT_VR;
		}



		/// <summary>
		/// Is the180 VR.
		/// </summary>
		/// <returns><c>true</c>, if t h e180 VR was ised, <c>false</c> otherwise.</returns>
		public bool Is180VR()
		{
			return (Format & FORMAT_180) == FORMAT_180;
		}

		/// <summary>
		/// Is the3 d.
		/// </summary>
		/// <returns><c>true</c>, if t h e3 d was ised, <c>false</c> otherwise.</returns>
		public bool Is3D()
		{
			return (Format & FORMAT_3D) == FORMAT_3D;
		}

		/// <summary>
		/// Is the tb.
		/// </summary>
		/// <returns><c>true</c>, if tb was ised, <c>false</c> otherwise.</returns>
		public bool IsTB()
		{
			return (Format & FORMAT_TB) == FORMAT_TB;
		}
	}
}
