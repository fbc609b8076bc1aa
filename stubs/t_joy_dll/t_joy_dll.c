/*
 * Stand-in for t_joy_dll.dll, the switch box driver that JoyStick.cs calls and that can't be had:
 * written from JoyStick's DllImports, it reads the first joystick through the Windows joystick
 * API (winmm joyGetPosEx). The switch box is seen by Windows as that joystick.
 * Build it on Windows for the bitness of HeartyAiCalibration.exe and put it beside the exe:
 *   cl /LD t_joy_dll.c t_joy_dll.def winmm.lib
 *   gcc -shared -o t_joy_dll.dll t_joy_dll.c t_joy_dll.def -lwinmm
 */
#include <windows.h>
#include <mmsystem.h>

/* ボタンの状態を読む。読めなければ FALSE */
static BOOL ReadButtons(DWORD *buttons)
{
    JOYINFOEX info;
    info.dwSize = sizeof(info);
    info.dwFlags = JOY_RETURNBUTTONS;
    if (joyGetPosEx(JOYSTICKID1, &info) != JOYERR_NOERROR) return FALSE;
    *buttons = info.dwButtons;
    return TRUE;
}

/* ジョイスティックが答えれば TRUE */
BOOL WINAPI InitJoyStick(void)
{
    DWORD buttons;
    return ReadButtons(&buttons);
}

/* ボタン num（1から）が押されている間は -1、離れていれば 0 */
LONGLONG WINAPI GetJoyStickKey(short num)
{
    DWORD buttons;
    if (num < 1 || num > 32 || !ReadButtons(&buttons)) return 0;
    return (buttons & (1UL << (num - 1))) ? -1 : 0;
}
