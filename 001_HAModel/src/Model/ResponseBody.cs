/*
 * Base response types: BaseResult carries the return codes that every response shares, PageResult
 * adds the paging flag, and Intent carries navigation targets. Success is read from either of two
 * code fields, because both spellings can arrive.
 */
using System;
using Model;

namespace Model
{
	[System.Serializable]
	public class BaseResult
	{
		public int errorCode;
		/// <summary>
		/// Both codes start at Constant.Default (-999), so a response that carries neither field
		/// counts as failed.
		/// </summary>
		public int retCode = Constant.Default;

		/// <summary>
		/// HSmp 4.0 将retCode 改为 retcode
		/// </summary>
		public int retcode = Constant.Default;

		/// <summary>
		/// 是否获取成功
		/// </summary>
		/// <returns></returns>
		public bool GetReqSuccess()
		{
			bool success = true;
			// The request succeeds if either field is 0; for example, retCode -999 with retcode 0
			// returns true.
			if (retCode != Constant.Success && retcode != Constant.Success)
			{
				success = false;
			}

			return success;
		}
	}

	/// <summary>
	/// 支持分页接口的结果
	/// </summary>
	[System.Serializable]
	public class PageResult : BaseResult
	{
		public int hasNextPage;

		/// <summary>
		/// 是否有下一页
		/// </summary>
		/// <returns></returns>
		public bool HasNextPage()
		{
			// Only exactly 1 means another page follows; 0 or any other value returns false.
			return hasNextPage == 1;
		}
	}

	[System.Serializable]
	public class ImageDownloadInfo : BaseResult
	{
		public string path;
	}

	/// <summary>
	/// 几种跳转意图
	/// </summary>
	[System.Serializable]
	public class Intent
	{
		/// <summary>
		/// 是否应用内跳转，默认false
		/// </summary>
		public bool inSide;

		public string from;
		/// <summary>
		/// int.MinValue keeps an unset episode or index distinct from a real 0.
		/// </summary>
		public int episode = int.MinValue;
		public int index = int.MinValue;
		public string channelId;
		public string toPath;

		public string needback;

		public string path;
		public string vodId;
		public string pageid;
		public string columnid;
		public string albumid;
		public string categoryid;
		public string filterid;
		public string itemid;

		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(" vodId:" + vodId + ",");
			builder.Append(" episode:" + episode + ",");
			builder.Append(" index:" + index + ",");
			builder.Append(" from:" + from);
			return builder.ToString();
		}
	}
}
