/*
 * Stands in for the headset's native video surface library (libHvrSurface.so), imported by
 * PluginInterface. It keeps what is set through it and hands it back:
 * Hvr_Surface_Get_Object (and Get_Native_Window) return the address of the surface record below,
 * Get_Native_Texture returns the texture id, and the render event function records the last
 * event id it was called with.
 *
 * Layout of the record (all 4-byte fields, in this order):
 *   int initialized, int width, int height, int event_base, float brightness,
 *   int texture_id, int last_event, int event_count
 */
#include <stdint.h>

typedef struct
{
    int initialized;
    int width;
    int height;
    int event_base;
    float brightness;
    int texture_id;
    int last_event;
    int event_count;
} HvrSurface;

static HvrSurface surface = { 0, 0, 0, 0, 1.0f, 0, -1, 0 };

void Hvr_Surface_Init(void)
{
    surface.initialized = 1;
}

void Hvr_Surface_Set_Event_Base(int eventBase)
{
    surface.event_base = eventBase;
}

void *Hvr_Surface_Get_Object(void)
{
    return &surface;
}

void *Hvr_Surface_Get_Native_Window(void)
{
    return &surface;
}

void *Hvr_Surface_Get_Native_Texture(void)
{
    return (void *)(intptr_t)surface.texture_id;
}

void Hvr_Surface_Set_Texture_Params(int texWidth, int texHeight)
{
    surface.width = texWidth;
    surface.height = texHeight;
}

/* Called with eventBase + event type (Initialize, CleanFrame, Shutdown, Update). */
static void OnRenderEvent(int eventId)
{
    surface.last_event = eventId;
    surface.event_count++;
}

void *Hvr_Surface_GetRenderEventFunc(void)
{
    return (void *)&OnRenderEvent;
}

void Hvr_Surface_Set_Brightness(float brightness)
{
    surface.brightness = brightness;
}

void Hvr_Surface_Set_TextureId(int texId)
{
    surface.texture_id = texId;
}
