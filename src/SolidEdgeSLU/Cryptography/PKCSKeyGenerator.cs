/*
 * Derives an 8-byte DES key and an 8-byte IV from a passphrase and salt by repeated MD5 hashing,
 * then hands out DES transforms built from them. Generate fills the shared key and iv fields,
 * whether it is called directly or through the four-argument constructor. Encryptor and Decryptor
 * read those fields on every access, so they follow the most recent Generate call.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace SolidEdgeSLU.Cryptography
{
public class PKCSKeyGenerator
{
    /// <summary>
    /// Both arrays are filled in place by Generate; after the parameterless constructor they hold
    /// no derived value until Generate runs.
    /// </summary>
    byte[] key = new byte[8];
    byte[] iv = new byte[8];
    DESCryptoServiceProvider des = new DESCryptoServiceProvider();
    
    public PKCSKeyGenerator()
    {
    }

    public PKCSKeyGenerator(string keystring, byte[] salt, int iterationsMd5, int segments)
    {
            Generate
            (keystring, salt,
                iterationsMd5, segments);
    }
    /// <summary>
    /// Returns the field array itself, so writing into it changes the key that the next Encryptor
    /// or Decryptor uses.
    /// </summary>
    public byte[] Key
    {get
        {
            return key;
        }
    }

    public byte[] IV
    {
        get
        {
            return iv;
        }
    }

    /// <summary>
    /// Builds a new transform on each access, using the provider's default DES mode and padding.
    /// </summary>
    public ICryptoTransform Encryptor 
    {
        get 
        {
        return des.CreateEncryptor (
            key, iv);
        }
    }

    public ICryptoTransform Decryptor
    {
        get
        {
            return des.CreateDecryptor(
                key, iv);
        }
    }

    /// <summary>
    /// Each 16-byte segment is MD5 applied iterationsMd5 times. The first segment starts from the
    /// UTF-8 passphrase followed by the salt; each later one starts from the previous hash followed
    /// by those same bytes. Key takes bytes 0 to 7 and IV takes bytes 8 to 15, so one segment
    /// suffices, and with zero segments the copies below throw. Example: segments 1 and
    /// iterationsMd5 19 hash passphrase+salt 19 times and split the 16-byte result.
    /// </summary>
    public ICryptoTransform Generate (string keystring, byte[] salt, int iterationsMd5, int segments)
    {
        int interMediateHashLength = 16; 
        byte[] generatedBytes =
			new byte [interMediateHashLength *segments];
						
		byte[] keystringBytes = System.Text.Encoding.UTF8.GetBytes(keystring);
        byte[] concatenatedBytes =
			new byte [keystringBytes.Length+salt.Length];

        System.Array.Copy(keystringBytes, concatenatedBytes,
			keystringBytes.Length);
        System.Array.Copy(salt, 0, concatenatedBytes,
			keystringBytes.Length, salt.Length);

        MD5 md5 = new MD5CryptoServiceProvider();
		byte[] interMediateBytes = null;
        byte[] toBeHashed = new byte[interMediateHashLength + concatenatedBytes.Length];
        
        for (int counter = 0 ; counter < segments ; counter ++)
        {   
			// stretch the md5, iterationsMd5 times 
            
            if (counter == 0 ) 
            {
                interMediateBytes = concatenatedBytes;
            } 
            else 
            {
                System.Array.Copy(interMediateBytes, toBeHashed,
					interMediateBytes.Length);
                System.Array.Copy(concatenatedBytes, 0, toBeHashed,
					interMediateBytes.Length, concatenatedBytes.Length);

                interMediateBytes = toBeHashed;
            }

			// stretch the md5, iterationsMD5 times, feeding the bytes back into the hash...
            for (int cnt = 0 ; cnt < iterationsMd5; cnt ++)
            {
                interMediateBytes = md5.ComputeHash(interMediateBytes);
            }
            
            System.Array.Copy(interMediateBytes, 0, generatedBytes,
				counter * interMediateHashLength , interMediateBytes.Length);

        }
        
        
        System.Array.Copy(generatedBytes, 0, key, 0, 8);
        System.Array.Copy(generatedBytes, 8, iv, 0, 8);

        return Encryptor;

    }
} 
}
