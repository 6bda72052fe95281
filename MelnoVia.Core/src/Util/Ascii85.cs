using System;
using System.Text;

namespace MelnoVia.Core.Util
{
    public static class Ascii85
    {
        /// <summary>
        /// Ascii85 of the guid's 16 bytes in the order of its hex digits: 20 characters from '!' to
        /// 'u', with 'z' for a group of four zero bytes.
        /// </summary>
        public static string EncodeGuidNoDashes(string guid)
        {
            if (guid == null) return "";
            var bytes = Convert.FromHexString(Guid.Parse(guid).ToString("N"));
            var result = new StringBuilder();
            for (int i = 0; i < bytes.Length; i += 4)
            {
                uint value = (uint)(bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3]);
                if (value == 0)
                {
                    result.Append('z');
                    continue;
                }
                var group = new char[5];
                for (int j = 4; j >= 0; j--)
                {
                    group[j] = (char)('!' + value % 85);
                    value /= 85;
                }
                result.Append(group);
            }
            return result.ToString();
        }
    }
}
