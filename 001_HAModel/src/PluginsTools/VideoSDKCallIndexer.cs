/*
 * Hands out call indexes across threads; Interlocked makes each one unique, starting at 1.
 */
using System.Threading;
using UnityEngine;

namespace PluginsTools
{
	public class VideoSDKCallIndexer
    {
        private static long index = 0;
        public static long NewIndex()
        {
	        return Interlocked.Increment(ref index);
	    }
	}
}
