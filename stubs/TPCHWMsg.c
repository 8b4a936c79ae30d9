/*
 * Stand-in for TPCHWMsg.exe, the monitor's message window that can't be had: a hidden window of class
 * TPCHWMsg, title GARNORAWarnMsg, that records the consent choice where the programs read it back,
 * under HKLM\SOFTWARE\Solvimex\TPHM: accept (0x0C01) Active "2" with today's ActiveDate, decline (0x0C02)
 * "1", remind later (0x0C03, wParam = days) "0". Writing there needs it to run as administrator.
 */
#include <windows.h>

#define MSG_ACTIVE_ACCEPT 0x0C01
#define MSG_ACTIVE_DECLINE 0x0C02
#define MSG_ACTIVE_REMIND 0x0C03

static void SetSetting(LPCWSTR name, LPCWSTR value)
{
    HKEY key;
    if (RegCreateKeyExW(HKEY_LOCAL_MACHINE, L"SOFTWARE\\Solvimex\\TPHM", 0, NULL, 0, KEY_SET_VALUE, NULL, &key, NULL) == ERROR_SUCCESS)
    {
        RegSetValueExW(key, name, 0, REG_SZ, (const BYTE *)value, (DWORD)((lstrlenW(value) + 1) * sizeof(WCHAR)));
        RegCloseKey(key);
    }
}

static LRESULT CALLBACK WndProc(HWND hwnd, UINT msg, WPARAM wParam, LPARAM lParam)
{
    WCHAR today[64];
    switch (msg)
    {
    case MSG_ACTIVE_ACCEPT:
        GetDateFormatW(LOCALE_USER_DEFAULT, DATE_SHORTDATE, NULL, NULL, today, ARRAYSIZE(today));
        SetSetting(L"Active", L"2");
        SetSetting(L"ActiveDate", today);
        return 0;
    case MSG_ACTIVE_DECLINE:
        SetSetting(L"Active", L"1");
        return 0;
    case MSG_ACTIVE_REMIND:
        SetSetting(L"Active", L"0");
        return 0;
    case WM_DESTROY:
        PostQuitMessage(0);
        return 0;
    }
    return DefWindowProcW(hwnd, msg, wParam, lParam);
}

int WINAPI WinMain(HINSTANCE instance, HINSTANCE previous, LPSTR commandLine, int show)
{
    WNDCLASSW windowClass = {0};
    HWND hwnd;
    MSG msg;
    UINT id;

    if (FindWindowW(L"TPCHWMsg", L"GARNORAWarnMsg") != NULL)
    {
        return 0;
    }
    windowClass.lpfnWndProc = WndProc;
    windowClass.hInstance = instance;
    windowClass.lpszClassName = L"TPCHWMsg";
    RegisterClassW(&windowClass);
    /* A top-level window that is never shown: FindWindow does not see message-only windows. */
    hwnd = CreateWindowExW(0, L"TPCHWMsg", L"GARNORAWarnMsg", WS_OVERLAPPED, 0, 0, 0, 0, NULL, NULL, instance, NULL);
    if (hwnd == NULL)
    {
        return 1;
    }
    /* Run as administrator, the window still takes the choices from the dialogs that run as the user. */
    for (id = MSG_ACTIVE_ACCEPT; id <= MSG_ACTIVE_REMIND; id++)
    {
        ChangeWindowMessageFilterEx(hwnd, id, MSGFLT_ALLOW, NULL);
    }
    while (GetMessageW(&msg, NULL, 0, 0) > 0)
    {
        DispatchMessageW(&msg);
    }
    return 0;
}
