// Stand-in for DarkTonic's MasterAudio (headless): only the namespace that src imports; nothing is played.
namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
	}
}
