/* Stand-in for the Windows user32.dll functions the game calls: GetKeyState, over the key presses the host reports with keybd_event. */
#define KEYEVENTF_KEYUP 0x0002

static short state[256];

/* Low bit: the key is toggled (Caps Lock on); high bit: the key is down. */
short GetKeyState(int key)
{
	return key >= 0 && key < 256 ? state[key] : 0;
}

void keybd_event(unsigned char key, unsigned char scan, unsigned int flags, unsigned long extra)
{
	if (flags & KEYEVENTF_KEYUP)
		state[key] &= 0x0001;
	else
		state[key] = (short)((state[key] ^ 0x0001) | 0x8000);
}
