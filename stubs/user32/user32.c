/* Stand-in for Windows' user32.dll: only ShowWindow, which CheckLaunched calls on the copy already running.
   There is no window to show here, so it does nothing and answers true. Built by Host.csproj as libuser32.dll.so. */
int ShowWindow(void *hWnd, int nCmdShow)
{
	(void)hWnd;
	(void)nCmdShow;
	return 1;
}
