/*
 * Stands in for the headset's native controller library (libhvrcontroller.so), imported by
 * HVRController.HVRControllerNative. Each controller handle has a live state, written by the host
 * through Hvr_Controller_Set_Data (the device's side), and a snapshot that UpdateController takes
 * from it and GetControllerData returns. Between InitController and UnInitController only.
 */
#include <string.h>

/* Same layout as HVRControllerNative.ControllerCtx. */
typedef struct
{
    int status;             /* HVRControllerPlugin.ControllerStatus */
    int batteryLevel;
    unsigned int buttons;
    float trigger;
    float touchPos[2];
    float rotation[4];
    float accelerometer[3];
    float gyroscope[3];
} ControllerCtx;

#define MAX_CONTROLLERS 2

static int initialized = 0;
static ControllerCtx live[MAX_CONTROLLERS];
static ControllerCtx snapshot[MAX_CONTROLLERS];

static int valid(int handle)
{
    return handle >= 0 && handle < MAX_CONTROLLERS;
}

void InitController(void)
{
    initialized = 1;
    memset(snapshot, 0, sizeof(snapshot));
}

void UpdateController(int handle)
{
    if (initialized && valid(handle))
    {
        snapshot[handle] = live[handle];
    }
}

ControllerCtx GetControllerData(int handle)
{
    ControllerCtx empty;
    if (!initialized || !valid(handle))
    {
        memset(&empty, 0, sizeof(empty));
        return empty;
    }
    return snapshot[handle];
}

void UnInitController(void)
{
    initialized = 0;
    memset(snapshot, 0, sizeof(snapshot));
}

/* Host side: the state the device reports for a handle from the next UpdateController on. */
void Hvr_Controller_Set_Data(int handle, const ControllerCtx *data)
{
    if (valid(handle) && data != NULL)
    {
        live[handle] = *data;
    }
}
