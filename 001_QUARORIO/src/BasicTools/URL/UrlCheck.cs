namespace BasicTools.URL
{
    using System;
    using System.Linq;
    using System.Text;

    public static class UrlCheck
    {
        public static string AddDefaultPortAndProtocol(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            bool addHttp = false;
            bool addPort = false;

            int index = path.IndexOf("://");
            if (index < 0)
            {
                // need to add http
                addHttp = true;

                addPort = !path.Contains(":");
            }
            else
            {
                // there is no need to check for http

                addHttp = false;

                addPort = !path.Substring(index + 2).Contains(":");
            }

            var sb = new StringBuilder();
            if (addHttp)
            {
                sb.Append("http://");
            }
            sb.Append(path);
            if (addPort)
            {
                int hostStart = index < 0 ? 0 : index + 3;
                int pathStart = path.IndexOf('/', hostStart);
                if (pathStart < 0)
                {
                    sb.Append(":8080");
                }
                else
                {
                    sb.Insert(pathStart + (addHttp ? "http://".Length : 0), ":8080");
                }
            }
            return sb.ToString();
        }
    }
}
