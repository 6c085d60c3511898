/*
 * Converts each save in Documents/SEGA/Sonic Adventure DX/SAVEDATA into savedata/SonicDX??.snc,
 * sized to 0x570 bytes with a recomputed checksum in its first two bytes.
 */
using System;
using System.IO;

namespace SADXSteamSaveConverter
{
	class Program
	{
		static void Main(string[] args)
		{
			Directory.CreateDirectory("savedata");

			string steamfiles_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SEGA", "Sonic Adventure DX", "SAVEDATA");

			if (!Directory.Exists(steamfiles_path))
				return;

			foreach (string file in Directory.GetFiles(steamfiles_path, "SonicAdventure??.snc"))
			{
				byte[] data = File.ReadAllBytes(file);

				// Truncates longer files or zero-pads shorter ones before the checksum is
				// computed.
				Array.Resize(ref data, 0x570);
				BitConverter.GetBytes(CalcSaveChecksum(data)).CopyTo(data, 0);

				File.WriteAllBytes(Path.Combine("savedata", "SonicDX" + Path.GetFileNameWithoutExtension(file).Substring(14) + ".snc"), data);
			}
		}

		static ushort CalcSaveChecksum(byte[] file)
		{
			ushort checksum = 0xFFFF;

			// Reflected CRC-16 with polynomial 0x8408, start 0xFFFF and final inversion, skipping
			// the four leading bytes where the checksum is stored.
			for (int i = sizeof(uint); i < file.Length; i++)
			{
				checksum ^= file[i];
				for (int b = 0; b < 8; b++)
				{
					if ((checksum & 1) == 1)
					{
						checksum >>= 1;
						checksum ^= 0x8408;
					}
					else
						checksum >>= 1;
				}
			}

			return (ushort)~checksum;
		}
	}
}
