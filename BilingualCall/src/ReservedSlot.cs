/*
 * Sealed class with no members and no behavior of its own.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

public sealed class ReservedSlot { }
