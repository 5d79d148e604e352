/*
 * Carries one list item: an untyped payload, an optional string-keyed attachment dictionary and a
 * click handler that receives a sender and this object. Each constructor sets only the parts it
 * takes; the rest stay null until assigned through the properties.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PageItemData
{
	private object itemData;
	private Dictionary<string, object> attachment;
	/// <summary>
	/// May stay null; PosterItem.SetData copies it into the item's own click handler.
	/// </summary>
	private Action<object, PageItemData> onClickHandler;

	public PageItemData()
	{
	}

	public PageItemData(object data)
	{
		this.itemData = data;
	}

	public PageItemData(Dictionary<string, object> attachment)
	{
		this.attachment = attachment;
	}

	public PageItemData(object data, Action<object, PageItemData> clickHandler)
	{
		this.itemData = data;
		this.onClickHandler = clickHandler;
	}
	public PageItemData(Dictionary<string, object> attachment, Action<object, PageItemData> clickHandler)
	{
		this.attachment = attachment;
		this.onClickHandler = clickHandler;
	}

	public PageItemData(object data, Dictionary<string, object> attachment, Action<object, PageItemData> clickHandler)
	{
		this.itemData = data;
		this.attachment = attachment;
		this.onClickHandler = clickHandler;
	}



	/// <summary>
	/// 直接获取Data存进一个object中，使用时再强转
	/// </summary>
	public object ItemData
	{
		get { return itemData; }
		set { itemData = value; }
	}

	/// <summary>
	/// 不同的类可以先约定key，然后创建字典 存储类别和属性的类对应
	/// </summary>
	public Dictionary<string, object> Attachment
	{
		get { return attachment; }
		set { attachment = value; }
	}

	public Action<object, PageItemData> OnClickHandler
	{
		get { return onClickHandler; }
		set { onClickHandler = value; }
	}
}
