// Part of the stand-in for the video server: the catalog it serves (categories, columns, albums,
// adverts, VODs with episodes and media files, filter conditions, terms) and the answers computed
// from it, in the JSON shapes of the app's result classes (LanroVel, Model, SearchFilter*).
//
// The catalog file (AndroidHost.CatalogPath, a sample in catalog.json) holds:
//   categories: root categories, each naming its columns by id
//   columns:    columnId, columnName, columnType (0; 11 = recommended), template, items (ids of VODs,
//               adverts or albums); a column that no category names is reached by its id only
//   albums:     albumId, albumName, albumDes, poster, items (VOD ids)
//   adverts:    advertId, advertName, poster, action (the link the advert opens)
//   vods:       vodId, vodName, vodType (0 film, 1 series), summary, score, poster (and vposter),
//               tag {text, style}, theme, country, releaseDate, payType (1 free, 2 paid, 3 VIP),
//               categoryType, filterCategory and tags {filterId: itemId} for the filter page,
//               artists [{name, role}], volumes [{volumeId, volumeName, duration (s), videoType,
//               volumePayType, sources [{mediaId, definition (1-4), url, videoFormat, audio ("dolby"
//               or "aacsws"), licenseURL}]}]
//   filters:    per filter category: categoryId, categoryName, filters [{filterId, filterName,
//               items [[itemId, value], …]}]; the first item of a filter stands for "all"
//   terms:      termsType, latestVersion, force (a changed term that must be confirmed)
//   firstPageSize: how many items a column carries inside its category (default 10)
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Android
{
    internal sealed class Catalog
    {
        /// <summary>The provider id of the server's media; the app plays only this one.</summary>
        internal const int SpId = 2;

        internal const int ContentNotExist = 2002;
        internal const int FilterNotExist = 2005;
        internal const int NoRight = 204106;
        internal const int ColumnNotExist = 204100;
        internal const int ColumnEmpty = 204101;
        internal const int AlbumNotExist = 204113;
        internal const int WayNotExist = 206401;

        private static Catalog s_Current;

        private readonly string m_Path;
        private readonly JObject m_Root;
        private readonly Dictionary<string, JObject> m_Vods = new Dictionary<string, JObject>();
        private readonly Dictionary<string, JObject> m_Albums = new Dictionary<string, JObject>();
        private readonly Dictionary<string, JObject> m_Adverts = new Dictionary<string, JObject>();
        private readonly Dictionary<string, JObject> m_Columns = new Dictionary<string, JObject>();

        private Catalog(string path)
        {
            m_Path = path;
            m_Root = JObject.Parse(File.ReadAllText(path));
            Index("vods", "vodId", m_Vods);
            Index("albums", "albumId", m_Albums);
            Index("adverts", "advertId", m_Adverts);
            Index("columns", "columnId", m_Columns);
        }

        /// <summary>The catalog at AndroidHost.CatalogPath, read again when the setting changes.</summary>
        internal static Catalog Current
        {
            get
            {
                if (s_Current == null || s_Current.m_Path != AndroidHost.CatalogPath)
                {
                    s_Current = new Catalog(AndroidHost.CatalogPath);
                }
                return s_Current;
            }
        }

        internal JArray Terms => (JArray)m_Root["terms"] ?? new JArray();

        internal bool HasVod(string vodId) => vodId != null && m_Vods.ContainsKey(vodId);

        #region answers

        /// <summary>getCategoryList: FirstRootCategories.</summary>
        internal JObject RootCategories()
        {
            JArray list = new JArray();
            foreach (JObject c in Array("categories"))
            {
                list.Add(new JObject
                {
                    ["catalogId"] = c["catalogId"],
                    ["catalogName"] = c["catalogName"],
                    ["picture"] = Str(c, "picture"),
                    ["method"] = "",
                    ["fixed"] = 0,
                    ["compat"] = Compat()
                });
            }
            return Ok(new JObject { ["catalogList"] = list });
        }

        /// <summary>getRootCategoryInfo: RootCategoryInfo, its columns from offset on, each with its first page.</summary>
        internal JObject RootCategoryInfo(string catalogId, int size, int offset)
        {
            JObject category = null;
            foreach (JObject c in Array("categories"))
            {
                if ((string)c["catalogId"] == catalogId)
                {
                    category = c;
                }
            }
            if (category == null)
            {
                return Error(ColumnNotExist);
            }
            List<string> ids = Ids(category, "columns");
            JArray columns = new JArray();
            List<string> page = Page(ids, offset, size, out bool more);
            foreach (string id in page)
            {
                JObject column;
                if (m_Columns.TryGetValue(id, out column))
                {
                    JObject info = ColumnInfo(column);
                    List<string> items = Ids(column, "items");
                    info["content"] = Contents(Page(items, 0, FirstPageSize, out bool unused));
                    columns.Add(info);
                }
            }
            return Ok(new JObject
            {
                ["hasNextPage"] = more ? 1 : 0,
                ["catalog"] = new JObject
                {
                    ["catalogId"] = catalogId,
                    ["catalogName"] = category["catalogName"],
                    ["columnList"] = columns
                }
            });
        }

        /// <summary>getVodList: Vodlist, a page of a column's items.</summary>
        internal JObject VodList(string columnId, int offset, int count)
        {
            JObject column;
            if (columnId == null || !m_Columns.TryGetValue(columnId, out column))
            {
                return Error(ColumnNotExist);
            }
            List<string> items = Ids(column, "items");
            if (items.Count == 0)
            {
                return Error(ColumnEmpty);
            }
            JArray content = Contents(Page(items, offset, count, out bool more));
            return Ok(new JObject
            {
                ["hasNextPage"] = more ? 1 : 0,
                ["columnName"] = column["columnName"],
                ["total"] = items.Count,
                ["content"] = content
            });
        }

        /// <summary>getAlbum: AlbumResponse, the album with a page of its VODs.</summary>
        internal JObject Album(string albumId, int offset, int count)
        {
            JObject album;
            if (albumId == null || !m_Albums.TryGetValue(albumId, out album))
            {
                return Error(AlbumNotExist);
            }
            List<string> items = Ids(album, "items");
            JObject result = AlbumBrief(album);
            JArray vods = new JArray();
            List<string> page = Page(items, offset, count, out bool more);
            foreach (string id in page)
            {
                if (m_Vods.ContainsKey(id))
                {
                    vods.Add(Brief(m_Vods[id]));
                }
            }
            result["vodList"] = vods;
            result["count"] = items.Count;
            return Ok(new JObject { ["hasNextPage"] = more ? 1 : 0, ["album"] = result });
        }

        /// <summary>getVodDetail: VodDetail with one VodInfo.</summary>
        internal JObject VodDetail(string vodId)
        {
            if (!HasVod(vodId))
            {
                return Error(ContentNotExist);
            }
            return Ok(new JObject
            {
                ["vodInfo"] = new JArray(Info(m_Vods[vodId])),
                ["lastModify"] = "",
                ["expires"] = 0
            });
        }

        /// <summary>
        /// getRecmVodList: RecmSubject with one RecmVod. With a subject (a recommended column) its
        /// items; with a content id the VODs that share a theme with it, the most shared first.
        /// pageNum counts pages of pageSize from 0 (a pageSize of 0 means 6).
        /// </summary>
        internal JObject Recommend(string subjectId, string contentId, int pageSize, int pageNum)
        {
            if (pageSize <= 0)
            {
                pageSize = 6;
            }
            List<string> ids;
            string title = "";
            if (!string.IsNullOrEmpty(subjectId))
            {
                JObject column;
                if (!m_Columns.TryGetValue(subjectId, out column))
                {
                    return Error(WayNotExist);
                }
                ids = Ids(column, "items");
                title = Str(column, "columnName");
            }
            else if (HasVod(contentId))
            {
                ids = Related(m_Vods[contentId]);
            }
            else
            {
                return Error(ContentNotExist);
            }
            JArray list = new JArray();
            List<string> page = Page(ids, pageNum * pageSize, pageSize, out bool more);
            foreach (string id in page)
            {
                if (m_Vods.ContainsKey(id))
                {
                    list.Add(Brief(m_Vods[id]));
                }
            }
            JObject vod = Ok(new JObject
            {
                ["subjectId"] = subjectId,
                ["title"] = title,
                ["hasNextPage"] = more ? 1 : 0,
                ["vodList"] = list
            });
            return Ok(new JObject { ["vods"] = new JArray(vod) });
        }

        /// <summary>getFilterCondition: SearchFilterRoot.</summary>
        internal JObject FilterCondition(string categoryId)
        {
            JObject category = FilterCategory(categoryId);
            if (category == null)
            {
                return Error(FilterNotExist);
            }
            JArray items = new JArray();
            foreach (JObject f in (JArray)category["filters"] ?? new JArray())
            {
                JArray ids = new JArray();
                JArray values = new JArray();
                foreach (JArray item in (JArray)f["items"] ?? new JArray())
                {
                    ids.Add(item[0]);
                    values.Add(item[1]);
                }
                items.Add(new JObject
                {
                    ["filterId"] = f["filterId"],
                    ["filterName"] = f["filterName"],
                    ["itemId"] = ids,
                    ["itemValues"] = values,
                    ["source"] = ""
                });
            }
            return Ok(new JObject
            {
                ["retMsg"] = "",
                ["filter"] = new JObject
                {
                    ["categoryId"] = categoryId,
                    ["categoryName"] = category["categoryName"],
                    ["spId"] = SpId,
                    ["searchFilterItems"] = items
                }
            });
        }

        /// <summary>
        /// getFilteredContent: SearchFilterVodList, a page of the VODs of the filter category that
        /// carry every chosen item (the first item of a filter takes all).
        /// </summary>
        internal JObject FilteredContent(string searchFilter, int offset, int count)
        {
            JObject request = string.IsNullOrEmpty(searchFilter) ? new JObject() : JObject.Parse(searchFilter);
            string categoryId = (string)request["categoryId"];
            JObject category = FilterCategory(categoryId);
            if (category == null)
            {
                return Error(FilterNotExist);
            }
            List<string> matches = new List<string>();
            foreach (JObject vod in Array("vods"))
            {
                if ((string)vod["filterCategory"] == categoryId && Matches(vod, category, (JArray)request["searchFilterItems"]))
                {
                    matches.Add((string)vod["vodId"]);
                }
            }
            JArray list = new JArray();
            List<string> page = Page(matches, offset, count, out bool more);
            foreach (string id in page)
            {
                list.Add(Brief(m_Vods[id]));
            }
            return Ok(new JObject { ["retMsg"] = "", ["hasNextPage"] = more, ["vodList"] = list });
        }

        /// <summary>
        /// getPlayAuth: PlayVodResp with the play URL of the media file. A paid or VIP film, or a
        /// charged episode, is refused: this server sells nothing and knows no VIP.
        /// </summary>
        internal JObject PlayAuth(string vodId, string spVolumeId, string mediaId)
        {
            if (!HasVod(vodId))
            {
                return Error(ContentNotExist);
            }
            JObject vod = m_Vods[vodId];
            JObject volume = null;
            JObject source = null;
            foreach (JObject v in (JArray)vod["volumes"] ?? new JArray())
            {
                if ((string)v["volumeId"] == spVolumeId)
                {
                    volume = v;
                    foreach (JObject s in (JArray)v["sources"] ?? new JArray())
                    {
                        if ((string)s["mediaId"] == mediaId)
                        {
                            source = s;
                        }
                    }
                }
            }
            if (source == null)
            {
                return Error(ContentNotExist);
            }
            int payType = Int(vod, "payType", 1);
            if (payType == 2 || payType == 3 || Int(volume, "volumePayType", 0) != 0)
            {
                return Error(NoRight);
            }
            return Ok(new JObject
            {
                ["playURLs"] = new JArray(Str(source, "url")),
                ["triggers"] = new JArray(new JObject { ["licenseURL"] = Str(source, "licenseURL"), ["customData"] = "" })
            });
        }

        /// <summary>getCorrectMediaFileId: of the sources given, the best this device plays (the highest definition).</summary>
        internal static JObject CorrectMediaFile(string sources)
        {
            JObject best = null;
            foreach (JToken t in Json.Array(sources))
            {
                JObject s = t as JObject;
                if (s == null || Int(s, "spId", 0) != SpId || string.IsNullOrEmpty(Str(s, "mediaId")) || string.IsNullOrEmpty(Str(s, "spVolumeId")))
                {
                    continue;
                }
                if (best == null || Int(s, "definition", 0) > Int(best, "definition", 0))
                {
                    best = s;
                }
            }
            return best ?? new JObject();
        }

        /// <summary>The media file behind a play URL: its length (ms), definition and licence server.</summary>
        internal bool FindMedia(string url, out int durationMs, out int definition, out string licenseUrl)
        {
            foreach (JObject vod in Array("vods"))
            {
                foreach (JObject v in (JArray)vod["volumes"] ?? new JArray())
                {
                    foreach (JObject s in (JArray)v["sources"] ?? new JArray())
                    {
                        if (Str(s, "url") == url)
                        {
                            durationMs = Int(v, "duration", 0) * 1000;
                            definition = Int(s, "definition", 2);
                            licenseUrl = Str(s, "licenseURL");
                            return true;
                        }
                    }
                }
            }
            durationMs = 0;
            definition = 0;
            licenseUrl = "";
            return false;
        }

        #endregion

        #region shapes

        private JObject ColumnInfo(JObject column)
        {
            return new JObject
            {
                ["columnId"] = column["columnId"],
                ["columnName"] = column["columnName"],
                ["columnType"] = Int(column, "columnType", 0),
                ["template"] = Str(column, "template"),
                ["compat"] = Compat()
            };
        }

        private JArray Contents(List<string> ids)
        {
            JArray list = new JArray();
            foreach (string id in ids)
            {
                JObject item;
                if (m_Vods.TryGetValue(id, out item))
                {
                    list.Add(new JObject
                    {
                        ["type"] = 1,
                        ["contentName"] = item["vodName"],
                        ["contentDes"] = Str(item, "summary"),
                        ["picture"] = Picture(item, false),
                        ["score"] = Str(item, "score"),
                        ["vod"] = Brief(item),
                        ["compat"] = Compat()
                    });
                }
                else if (m_Adverts.TryGetValue(id, out item))
                {
                    JObject picture = Picture(item, true);
                    list.Add(new JObject
                    {
                        ["type"] = 2,
                        ["contentName"] = item["advertName"],
                        ["contentDes"] = "",
                        ["picture"] = picture,
                        ["advert"] = new JObject
                        {
                            ["advertId"] = item["advertId"],
                            ["advertName"] = item["advertName"],
                            ["picture"] = picture.DeepClone(),
                            ["advertSubtitle"] = "",
                            ["advertDesc"] = "",
                            ["time"] = 0,
                            ["actionInfo"] = new JArray(new JObject { ["packageName"] = "", ["packageVersion"] = "", ["actionType"] = "1", ["action"] = Str(item, "action") }),
                            ["adType"] = "1",
                            ["source"] = "2",
                            ["compat"] = Compat()
                        },
                        ["compat"] = Compat()
                    });
                }
                else if (m_Albums.TryGetValue(id, out item))
                {
                    list.Add(new JObject
                    {
                        ["type"] = 5,
                        ["contentName"] = item["albumName"],
                        ["contentDes"] = Str(item, "albumDes"),
                        ["picture"] = Picture(item, false),
                        ["album"] = AlbumBrief(item),
                        ["compat"] = Compat()
                    });
                }
            }
            return list;
        }

        private JObject AlbumBrief(JObject album)
        {
            return new JObject
            {
                ["albumId"] = album["albumId"],
                ["albumName"] = album["albumName"],
                ["albumDes"] = Str(album, "albumDes"),
                ["albumNotes"] = "",
                ["picture"] = new JArray(Picture(album, false)),
                ["count"] = Ids(album, "items").Count,
                ["template"] = "1",
                ["compat"] = Compat()
            };
        }

        /// <summary>VodBriefInfo.</summary>
        private static JObject Brief(JObject vod)
        {
            JObject info = Common(vod);
            info["vodType"] = Int(vod, "vodType", 0);
            info["shortVideoFlag"] = 0;
            info["actualOnlineTime"] = "";
            info["algId"] = "";
            return info;
        }

        /// <summary>VodInfo.</summary>
        private static JObject Info(JObject vod)
        {
            JObject info = Common(vod);
            info["vodType"] = Int(vod, "vodType", 0).ToString();
            info["shortVideoFlag"] = "0";
            info["vodDes"] = Str(vod, "summary");
            info["updateFrequency"] = "";
            info["applyType"] = Int(vod, "payType", 1) == 2 ? 3 : 1;
            info["template"] = "3";
            info["settlementExtra"] = "";
            return info;
        }

        private static JObject Common(JObject vod)
        {
            string vodId = (string)vod["vodId"];
            JArray volumes = Volumes(vod);
            JArray artists = new JArray();
            foreach (JObject a in (JArray)vod["artists"] ?? new JArray())
            {
                artists.Add(new JObject { ["artistId"] = "", ["artistName"] = a["name"], ["role"] = Int(a, "role", 1002), ["sequence"] = artists.Count });
            }
            bool series = Int(vod, "vodType", 0) == 1;
            return new JObject
            {
                ["vodId"] = vodId,
                ["spId"] = SpId,
                ["spVodId"] = new JArray(new JObject { ["spId"] = SpId, ["spVodId"] = vodId, ["cpId"] = "", ["playMode"] = 0, ["settlementType"] = 0 }),
                ["vodName"] = vod["vodName"],
                ["ratingId"] = "",
                ["summary"] = Str(vod, "summary"),
                ["picture"] = Picture(vod, false),
                ["score"] = Str(vod, "score"),
                ["scoreType"] = "1",
                ["albumId"] = "",
                ["sum"] = volumes.Count,
                ["beOverFlag"] = series ? 1 : 0,
                ["payType"] = Int(vod, "payType", 1),
                ["categoryType"] = Str(vod, "categoryType"),
                ["theme"] = vod["theme"] ?? new JArray(),
                ["playNum"] = 0,
                ["productionCountry"] = Str(vod, "country"),
                ["releaseDate"] = Str(vod, "releaseDate"),
                ["stationTag"] = Str(vod, "stationTag"),
                ["artist"] = artists,
                ["compat"] = Compat(),
                ["volume"] = volumes
            };
        }

        /// <summary>VolumeInfo[] with their VolumeSourceInfo[].</summary>
        private static JArray Volumes(JObject vod)
        {
            JArray list = new JArray();
            foreach (JObject v in (JArray)vod["volumes"] ?? new JArray())
            {
                JArray sources = new JArray();
                foreach (JObject s in (JArray)v["sources"] ?? new JArray())
                {
                    sources.Add(new JObject
                    {
                        ["spId"] = SpId,
                        ["spVolumeId"] = v["volumeId"],
                        ["definition"] = Int(s, "definition", 2),
                        ["url"] = Str(s, "url"),
                        ["onlineTime"] = "",
                        ["activeTime"] = "",
                        ["duration"] = Int(v, "duration", 0),
                        ["titlesFlag"] = 0,
                        ["tailleaderFlag"] = 0,
                        ["subtitle"] = "",
                        ["audio"] = Audio(s),
                        ["preview"] = 0,
                        ["mediaId"] = s["mediaId"],
                        ["format"] = "m3u8",
                        ["contentCode"] = s["mediaId"],
                        ["videoFormat"] = Str(s, "videoFormat", "1")
                    });
                }
                list.Add(new JObject
                {
                    ["mvId"] = vod["vodId"],
                    ["volumeId"] = v["volumeId"],
                    ["volumeName"] = v["volumeName"],
                    ["volumeDes"] = "",
                    ["videoType"] = Int(v, "videoType", 1),
                    ["volumeIndex"] = list.Count + 1,
                    ["volumePayType"] = Int(v, "volumePayType", 0),
                    ["volumeSourceInfos"] = sources
                });
            }
            return list;
        }

        /// <summary>Audio[]: the source's special audio track ("dolby" or "aacsws"), if it has one.</summary>
        private static JArray Audio(JObject source)
        {
            string sample = Str(source, "audio");
            if (sample == "")
            {
                return new JArray();
            }
            return new JArray(new JObject { ["audioId"] = Str(source, "mediaId") + "-" + sample, ["language"] = "", ["audioType"] = "2", ["audioUrl"] = "", ["audioSample"] = sample });
        }

        /// <summary>Picture: the poster at every size (F, M, S); an advert's as animations too.</summary>
        private static JObject Picture(JObject item, bool animated)
        {
            string poster = Str(item, "poster");
            string vposter = Str(item, "vposter", poster);
            JObject picture = new JObject
            {
                ["horizontalPoster"] = Sizes(poster),
                ["verticalPoster"] = Sizes(vposter),
                ["background"] = Sizes(poster),
                ["title"] = Sizes(poster),
                ["loadImg"] = new JArray()
            };
            if (animated)
            {
                picture["horizontalAnimation"] = Sizes(poster);
                picture["verticalAnimation"] = Sizes(vposter);
            }
            JObject tag = item["tag"] as JObject;
            picture["tags"] = tag != null ? new JArray(new JObject { ["text"] = tag["text"], ["style"] = Int(tag, "style", 1) }) : new JArray();
            return picture;
        }

        private static JArray Sizes(string url)
        {
            JArray items = new JArray();
            foreach (string size in new[] { "F", "M", "S" })
            {
                items.Add(new JObject { ["size"] = size, ["url"] = new JArray(url) });
            }
            return items;
        }

        /// <summary>CompatInfo that lets every version and device show the item.</summary>
        private static JObject Compat()
        {
            return new JObject { ["minVersion"] = 0, ["maxVersion"] = 999999999L, ["compatMode"] = "1", ["compatDevice"] = "*", ["terminalMode"] = "1" };
        }

        #endregion

        #region helpers

        internal static JObject Ok(JObject o)
        {
            o["retCode"] = 0;
            return o;
        }

        internal static JObject Error(int code)
        {
            return new JObject { ["retCode"] = code, ["errorCode"] = code };
        }

        private int FirstPageSize => Int(m_Root, "firstPageSize", 10);

        private List<string> Related(JObject vod)
        {
            HashSet<string> themes = new HashSet<string>();
            foreach (JToken t in (JArray)vod["theme"] ?? new JArray())
            {
                themes.Add((string)t);
            }
            List<KeyValuePair<int, string>> scored = new List<KeyValuePair<int, string>>();
            foreach (JObject other in Array("vods"))
            {
                int shared = 0;
                foreach (JToken t in (JArray)other["theme"] ?? new JArray())
                {
                    shared += themes.Contains((string)t) ? 1 : 0;
                }
                if (shared > 0 && (string)other["vodId"] != (string)vod["vodId"])
                {
                    scored.Add(new KeyValuePair<int, string>(shared, (string)other["vodId"]));
                }
            }
            List<string> ids = new List<string>();
            for (int n = themes.Count; n > 0; n--)
            {
                foreach (KeyValuePair<int, string> kv in scored)
                {
                    if (kv.Key == n)
                    {
                        ids.Add(kv.Value);
                    }
                }
            }
            return ids;
        }

        private JObject FilterCategory(string categoryId)
        {
            foreach (JObject c in Array("filters"))
            {
                if ((string)c["categoryId"] == categoryId)
                {
                    return c;
                }
            }
            return null;
        }

        private static bool Matches(JObject vod, JObject category, JArray chosen)
        {
            foreach (JObject item in chosen ?? new JArray())
            {
                string filterId = (string)item["filterId"];
                JArray ids = item["itemId"] as JArray;
                string itemId = ids != null && ids.Count > 0 ? (string)ids[0] : null;
                foreach (JObject f in (JArray)category["filters"] ?? new JArray())
                {
                    JArray items = (JArray)f["items"];
                    bool all = items == null || items.Count == 0 || (string)items[0][0] == itemId;
                    if ((string)f["filterId"] == filterId && !all && (string)vod["tags"]?[filterId] != itemId)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal static List<T> Page<T>(List<T> all, int offset, int count, out bool more)
        {
            offset = Math.Max(0, offset);
            if (count <= 0)
            {
                count = all.Count;
            }
            List<T> page = offset < all.Count ? all.GetRange(offset, Math.Min(count, all.Count - offset)) : new List<T>();
            more = offset + page.Count < all.Count;
            return page;
        }

        private IEnumerable<JObject> Array(string name)
        {
            foreach (JToken t in (JArray)m_Root[name] ?? new JArray())
            {
                if (t is JObject o)
                {
                    yield return o;
                }
            }
        }

        private static List<string> Ids(JObject o, string name)
        {
            List<string> ids = new List<string>();
            foreach (JToken t in (JArray)o[name] ?? new JArray())
            {
                ids.Add((string)t);
            }
            return ids;
        }

        private void Index(string name, string key, Dictionary<string, JObject> into)
        {
            foreach (JObject o in Array(name))
            {
                into[(string)o[key]] = o;
            }
        }

        internal static string Str(JObject o, string name, string fallback = "")
        {
            JToken t = o?[name];
            return t == null || t.Type == JTokenType.Null ? fallback : (string)t;
        }

        internal static int Int(JObject o, string name, int fallback)
        {
            JToken t = o?[name];
            if (t == null || t.Type == JTokenType.Null)
            {
                return fallback;
            }
            int value;
            return int.TryParse(t.ToString(), out value) ? value : fallback;
        }

        #endregion
    }

    /// <summary>JSON helpers: lists the app sends either as a bare array or inside one object field.</summary>
    internal static class Json
    {
        internal static JArray Array(string json)
        {
            return Array(json, out string unused);
        }

        /// <summary>The array, and the name of the field it came in (null for a bare array).</summary>
        internal static JArray Array(string json, out string field)
        {
            field = null;
            if (string.IsNullOrEmpty(json))
            {
                return new JArray();
            }
            JToken token = JToken.Parse(json);
            if (token is JArray array)
            {
                return array;
            }
            if (token is JObject o)
            {
                foreach (JProperty p in o.Properties())
                {
                    if (p.Value is JArray inner)
                    {
                        field = p.Name;
                        return inner;
                    }
                }
            }
            return new JArray();
        }

        /// <summary>An array written the way it came (see Array).</summary>
        internal static string Write(JArray array, string field)
        {
            JToken token = field == null ? (JToken)array : new JObject { [field] = array };
            return token.ToString(Newtonsoft.Json.Formatting.None);
        }

        internal static JObject Object(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                return JToken.Parse(json) as JObject;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }
    }
}
