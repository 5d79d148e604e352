/*
 * Callback pair for image downloads: the resulting Texture2D on success, or a failure signal with
 * no data.
 */
using UnityEngine;

public interface ImageDownloadListener
{
    void OnComplete(Texture2D texture2D);

    void OnImageDownloadFailed();
}
