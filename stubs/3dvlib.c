/*
 * Stand-in for 3dvlib.dll, the 3D disk renderer that can't be had. It exports the entry points that
 * ZenteRa's Disk3DSensorHelper calls (cdecl), keeps what they set and draws nothing.
 */
#include <windows.h>

static HWND mainWindow;
static HWND hostWindow;
static UINT displayWidth, displayHeight;
static int objectSize;
static int hostWidth, hostHeight;
static BOOL animationDisabled = TRUE;
static BOOL drawBKTexture;
static BOOL rotation;
static float gravity[3];
static WCHAR tooltipText[512];
static WCHAR rectTooltipText[512];

/* The caller takes FALSE for "no error": it then sets the model up and starts it. */
__declspec(dllexport) BOOL Create(HWND instance, HWND hwnd)
{
    mainWindow = instance;
    hostWindow = hwnd;
    return FALSE;
}

__declspec(dllexport) BOOL InitPlus3DEnvironment(void)
{
    return TRUE;
}

__declspec(dllexport) BOOL Start3dv(HWND hwnd)
{
    mainWindow = hwnd;
    return TRUE;
}

__declspec(dllexport) void Refresh(void)
{
}

__declspec(dllexport) long long Reset3DEnvironment(HWND hWndPar)
{
    mainWindow = hWndPar;
    return 0;
}

__declspec(dllexport) BOOL SetDisplaySize(UINT dwWidth, UINT dwHeight)
{
    displayWidth = dwWidth;
    displayHeight = dwHeight;
    return TRUE;
}

__declspec(dllexport) void SetObjectSize(int dwSize)
{
    objectSize = dwSize;
}

__declspec(dllexport) int GetObjectSize(void)
{
    return objectSize;
}

__declspec(dllexport) HWND Adjust3DPos(int nWidth, int nHeight)
{
    hostWidth = nWidth;
    hostHeight = nHeight;
    return hostWindow;
}

__declspec(dllexport) void DisableAnimation(BOOL bDisable)
{
    animationDisabled = bDisable;
}

__declspec(dllexport) void SetDrawBKTexture(BOOL bDraw)
{
    drawBKTexture = bDraw;
}

__declspec(dllexport) BOOL SetRotationFlag(BOOL bRotation)
{
    rotation = bRotation;
    return TRUE;
}

/* The vector is three floats, X, Y and Z, that the caller frees right after the call. */
__declspec(dllexport) void GravityChanged(const float *vector)
{
    CopyMemory(gravity, vector, sizeof(gravity));
}

__declspec(dllexport) BOOL SetTooltipText(LPCWSTR text)
{
    lstrcpynW(tooltipText, text, ARRAYSIZE(tooltipText));
    return TRUE;
}

__declspec(dllexport) void CreateToolTipForRect(HWND hwnd, LPCWSTR text)
{
    mainWindow = hwnd;
    lstrcpynW(rectTooltipText, text, ARRAYSIZE(rectTooltipText));
}

__declspec(dllexport) void DestroyToolTip(void)
{
    rectTooltipText[0] = L'\0';
}
