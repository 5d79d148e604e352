/*
 * Serializable corner tag whose IsNull reports true only when text is null.
 */
namespace LanroVel
{
	[System.Serializable]
	public class CornerTag
	{
		public string text;
		public int style;//角标样式： 1:文字角标 2:图片角标

		public bool IsNull()
		{
			return text == null || false;
		}
	}
}
