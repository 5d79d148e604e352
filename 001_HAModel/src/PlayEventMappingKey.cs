/// <summary>
/// Thirty-five play event field keys valued 0 to 34 in declaration order with no gaps, so a value
/// can index a 35-element array and the member count can size one.
/// </summary>
public enum PlayEventMappingKey
{
    PLAY_EVENT_ID = 0,
    SUB_PLAY_EVENT_ID = 1,
    ACTION = 2,
    ACTION_TIME = 3,
    VOD_ID = 4,
    VOD_TYPE = 5,
    CATEGORY_TYPE = 6,
    VIDEO_TYPE = 7,
    VOLUME_ID = 8,
    SP_ID = 9,
    CP_ID = 10,
    SP_VOD_ID = 11,
    SP_VOLUME_ID = 12,
    PAY_TYPE = 13,
    SETTLEMENT_TYPE = 14,
    PLAY_START_TIME = 15,
    PLAY_END_TIME = 16,
    DURATION = 17,
    VOD_DURATION = 18,
    PLAY_MODE = 19,
    AUTH_TRANS_ID = 20,
    PRODUCT_ID = 21,
    SP_PRODUCT_ID = 22,
    DELAY_TAG = 23,
    ACTIVE_ID = 24,
    CHANNEL_TYPE = 25,
    CHANNEL_ID = 26,
    PLAY_SOURCE_ID = 27,
    PLAY_SOURCE_TYPE = 28,
    EXTRA = 29,
    ACTION_SCENE = 30,
    NET_TYPE = 31,
    VOD_NAME = 32,
    ARTIST_NAME = 33,
    FILE_SIZE = 34
}
