/* Stand-in for the Windows DLL uxtheme.dll, which Mono cannot load here. Built as
   libuxtheme.so; SetWindowTheme applies no theme and reports success (S_OK). */
int SetWindowTheme(void *hwnd, const void *appname, const void *subidlist)
{
    return 0;
}
