/*
 * Stands in for the headset's native Unity plugin library (libvrunityplugin.so), imported by
 * ChangeVRType. It keeps the activity handed over by HVR_SetInitVariables; the sensor container
 * is the headset (MODE_HVR) once an activity has been handed over, no device before that.
 */
#include <stddef.h>

/* Values of HVRCORE.VR_MODE. */
#define MODE_NO_DEVICE 0
#define MODE_HVR 1

static void *activity = NULL;

void HVR_SetInitVariables(void *currentActivity)
{
    activity = currentActivity;
}

int HVR_SensorGetContainer(void)
{
    return activity != NULL ? MODE_HVR : MODE_NO_DEVICE;
}
