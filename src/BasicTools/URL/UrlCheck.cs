namespace BasicTools.URL
{
    using System;
    using System.Linq;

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

            if (addPort)
            {
                // The port goes right after the host, before any path.
                int hostStart = index < 0 ? 0 : index + 3;
                int pathStart = path.IndexOf('/', hostStart);
                path = pathStart < 0 ? path + ":8080" : path.Insert(pathStart, ":8080");
            }

            return addHttp ? "http://" + path : path;
        }
    }
}
