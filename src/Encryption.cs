/*
 * Produces the password digest sent to the authentication service and saved locally: MD5 over the
 * UTF-8 bytes, written as lowercase hex.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
public class Encryption
{
    public static string Hash(string password)
    {
        MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(password);
        bytes = hasher.ComputeHash(bytes);
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        // Each of the 16 digest bytes becomes two hex digits, so the result is always 32
        // characters. "x2" pads, so byte 10 becomes 0a.
        foreach (byte b in bytes)
        {
            s.Append(b.ToString("x2").ToLower());
        }
        return s.ToString();
    }
    public static void OutputTest(string password)
    {
        MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(password);
        bytes = hasher.ComputeHash(bytes);
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        foreach (byte b in bytes)
        {
            s.Append(b.ToString("x2").ToLower());
        }
    }
}
