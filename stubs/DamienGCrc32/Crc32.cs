// Stand-in for DamienG.Security.Cryptography.Crc32 (DamienG's single-file CRC-32 HashAlgorithm), which is not
// served as a package here: the name the code uses, handing on to the served Crc32.NET (big-endian result bytes).
namespace DamienG.Security.Cryptography
{
	public class Crc32 : Force.Crc32.Crc32Algorithm
	{
	}
}
