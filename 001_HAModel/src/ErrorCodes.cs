/*
 * Maps error codes to user-facing text loaded from a JSON resource. The constructor of the static
 * Instance reads the errors text asset once and sorts its entries into two lists by their Side
 * value. Lookups scan a list for the code and return its tip text, or its UICode when it has no
 * tip. When no match carries text, the entry whose code is "-1" serves as the fallback, and
 * failing that the code itself is returned. The errorModelTemp field is a scratch slot shared by
 * the constructor and every lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ErrorCodes
{
	/// <summary>
	/// JsonUtility cannot parse a top-level array, so the JSON root must be an object holding an
	/// Errors array.
	/// </summary>
	[Serializable]
	private class ErrorModels
	{
		public List<ErrorCodes.ErrorModel> Errors;

		public ErrorModels()
		{
		}
	}

	[Serializable]
	public struct ErrorModel
	{
		public string Side;

		public string Type;

		public string ErrorCode;

		public string UICode;

		public string Tip;

		public string TipS;

		public string TipT;

		public string Reason;
	}

	/// <summary>
	/// Built when the class is first used, so a TextAsset named errors must exist in a Resources
	/// folder by then.
	/// </summary>
	public static readonly ErrorCodes Instance = new ErrorCodes();

	private ErrorCodes.ErrorModels errors;

	private ErrorCodes.ErrorModel errorModelTemp;

	public readonly List<ErrorCodes.ErrorModel> DmpPlayerErrors = new List<ErrorCodes.ErrorModel>();

	public readonly List<ErrorCodes.ErrorModel> AuthenticateOrPlayErrors = new List<ErrorCodes.ErrorModel>();

	public ErrorCodes()
	{
		string text = (Resources.Load("errors") as TextAsset).text;
		if (string.IsNullOrEmpty(text))
		{
			this.errors = null;
			return;
		}
		this.errors = JsonUtility.FromJson<ErrorCodes.ErrorModels>(text);
		int count = this.errors.Errors.Count;
		for (int i = 0; i < count; i++)
		{
			this.errorModelTemp = this.errors.Errors[i];
			// Entries whose Side matches neither value are dropped and can never be found.
			if (this.errorModelTemp.Side == "DMP Player")
			{
				this.DmpPlayerErrors.Add(this.errorModelTemp);
			}
			else if (this.errorModelTemp.Side == "CloudServer")
			{
				this.AuthenticateOrPlayErrors.Add(this.errorModelTemp);
			}
		}
		// Only the two split lists are kept after loading.
		this.errors = null;
	}

	public string GetDmpPlayerError(string errorCode)
	{
		return this.GetString(this.DmpPlayerErrors, errorCode);
	}

	public string GetAuthenticateOrPlayErrors(string errorCode, int payType)
	{
		return this.GetString(this.AuthenticateOrPlayErrors, errorCode, payType);
	}

	/// <summary>
	/// The first entry with a matching code and a non-empty Tip or UICode wins; a match with both
	/// empty is skipped and the scan goes on. The last "-1" entry seen becomes the fallback.
	/// Example: code "404" with no entry, and a "-1" entry whose Tip is "Unknown", returns
	/// "Unknown".
	/// </summary>
	private string GetString(List<ErrorCodes.ErrorModel> errorModels, string errorCode)
	{
		int count = errorModels.Count;
		ErrorCodes.ErrorModel errorModel = new ErrorCodes.ErrorModel();
		for (int i = 0; i < count; i++)
		{
			this.errorModelTemp = errorModels[i];
			if (this.errorModelTemp.ErrorCode.Equals(errorCode))
			{
				if (!string.IsNullOrEmpty(this.errorModelTemp.Tip))
				{
					return this.errorModelTemp.Tip;
				}
				if (!string.IsNullOrEmpty(this.errorModelTemp.UICode))
				{
					return this.errorModelTemp.UICode;
				}
			}
			if (this.errorModelTemp.ErrorCode.Equals("-1"))
			{
				errorModel = this.errorModelTemp;
			}
		}
		return this.GetDefaultError(errorModel, errorCode);
	}

	/// <summary>
	/// Same scan, but payType picks a tip variant: 1 gives TipS and 2 gives TipT. Either falls back
	/// to Tip only when the variant is null, and only when Tip itself is non-empty. The fallback
	/// path ignores payType.
	/// </summary>
	private string GetString(List<ErrorCodes.ErrorModel> errorModels, string errorCode, int payType)
	{
		int count = errorModels.Count;
		ErrorCodes.ErrorModel errorModel = new ErrorCodes.ErrorModel();
		for (int i = 0; i < count; i++)
		{
			this.errorModelTemp = errorModels[i];
			if (this.errorModelTemp.ErrorCode.Equals(errorCode))
			{
				if (!string.IsNullOrEmpty(this.errorModelTemp.Tip))
				{
					if (payType == 1)
					{
						return this.errorModelTemp.TipS ?? this.errorModelTemp.Tip;
					}
					if (payType == 2)
					{
						return this.errorModelTemp.TipT ?? this.errorModelTemp.Tip;
					}
					return this.errorModelTemp.Tip;
				}
				else if (!string.IsNullOrEmpty(this.errorModelTemp.UICode))
				{
					return this.errorModelTemp.UICode;
				}
			}
			if (this.errorModelTemp.ErrorCode.Equals("-1"))
			{
				errorModel = this.errorModelTemp;
			}
		}
		return this.GetDefaultError(errorModel, errorCode);
	}

	/// <summary>
	/// With no "-1" entry seen, defaultError is a default struct with a null ErrorCode, so the raw
	/// errorCode is returned, for example "404".
	/// </summary>
	private string GetDefaultError(ErrorCodes.ErrorModel defaultError, string errorCode)
	{
		if (defaultError.ErrorCode == "-1")
		{
			if (!string.IsNullOrEmpty(defaultError.Tip))
			{
				return defaultError.Tip;
			}
			if (!string.IsNullOrEmpty(defaultError.UICode))
			{
				return defaultError.UICode;
			}
		}
		return errorCode;
	}
}
