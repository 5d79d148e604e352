/*
 * Declares a bool-returning callback taking page items and a next-page flag.
 */
using System.Collections.Generic;

public delegate bool OnAddDataDelegate(List<PageItemData> pageItems, bool hasNextPage);
