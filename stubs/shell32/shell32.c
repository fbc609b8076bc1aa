/*
 * Stand-in for SHChangeNotify of shell32.dll, which is part of the Windows host and which Mono
 * cannot find. CData.UpdateLink calls it after writing the registry to tell the shell that file
 * associations changed; with no shell to tell, it does nothing. The test build compiles it into
 * libshell32.so beside the test assembly, on Linux only.
 */
void SHChangeNotify(unsigned int wEventId, unsigned int uFlags, void *dwItem1, void *dwItem2)
{
}
