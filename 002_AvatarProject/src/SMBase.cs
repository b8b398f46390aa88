/*
 * Holds the ShanMeng sticker answers and a cache over them. The Serializable classes mirror the
 * JSON of each answer: a Meta, a Pagination for the listing answers, and the data. SMBase keeps
 * two lists, the hot list and the search result, each replaced whole by its Init method, and reads
 * a page of either by start and length, or one sticker by id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One picture variant of a sticker: its GIF and WebP addresses.
/// </summary>
[Serializable]
public class SMImageInfo
{
    public string gif;
    public string webp;
}

/// <summary>
/// One sticker of a ShanMeng search or hot list.
/// </summary>
[Serializable]
public class SeekItemData
{
    public string id;
    public SMImageInfo thumb;
    public SMImageInfo origin;
}

[Serializable]
public class SMSeekResponse
{
    public Meta meta;
    public Pagination pagination;
    public List<SeekItemData> data;
}

[Serializable]
public class SMHotResponse
{
    public Meta meta;
    public Pagination pagination;
    public List<SeekItemData> data;
}

[Serializable]
public class SMSuggestResponse
{
    public Meta meta;
    public List<string> data;
}

[Serializable]
public class SMCommendTagResponse
{
    public Meta meta;
    public List<string> data;
}

[Serializable]
public class SMAutoPicResponse
{
    public Meta meta;
    public List<SeekItemData> data;
}

[Serializable]
public class SMAlbumResponse
{
    public Meta meta;
    public Pagination pagination;
    public List<SeekItemData> data;
}

/// <summary>
/// SMManager's cache of the last hot list and the last search, read by page or by sticker id.
/// </summary>
public class SMBase
{
    /// <summary>
    /// Never null: the Init methods turn a null list into an empty one, so Page and Find need no
    /// null check.
    /// </summary>
    private List<SeekItemData> mHotItems = new List<SeekItemData>();
    private List<SeekItemData> mSeekItems = new List<SeekItemData>();

    public void InitSMHotItemInfo(List<SeekItemData> items)
    {
        // Keeps the given list itself rather than a copy, so Clear later empties the caller's list
        // as well.
        mHotItems = items ?? new List<SeekItemData>();
    }

    public void InitSMSeekInfo(List<SeekItemData> items)
    {
        mSeekItems = items ?? new List<SeekItemData>();
    }

    public List<SeekItemData> GetSMHotItemInfo(int begin, int len)
    {
        return Page(mHotItems, begin, len);
    }

    public SeekItemData GetSMHotItemInfo(string id)
    {
        // Find returns the first sticker with that id, or null when none matches.
        return mHotItems.Find(item => item.id == id);
    }

    public List<SeekItemData> GetSMSeekItemInfo(int begin, int len)
    {
        return Page(mSeekItems, begin, len);
    }

    public SeekItemData GetSMSeekItemInfo(string id)
    {
        return mSeekItems.Find(item => item.id == id);
    }

    /// <summary>
    /// Returns a new list, never null. With 10 items, begin 8 and len 5 give GetRange(8, 2), items
    /// 8 and 9; begin -3 reads from 0; begin 10 or len 0 give an empty list.
    /// </summary>
    private static List<SeekItemData> Page(List<SeekItemData> items, int begin, int len)
    {
        if (begin < 0)
        {
            begin = 0;
        }
        if (begin >= items.Count || len <= 0)
        {
            return new List<SeekItemData>();
        }
        return items.GetRange(begin, Math.Min(len, items.Count - begin));
    }

    public void Clear()
    {
        mHotItems.Clear();
        mSeekItems.Clear();
    }
}
