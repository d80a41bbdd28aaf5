/*
 * Keeps version numbers in a single shared instance. getLatestVersionNumber downloads a dotted
 * version string and splits it into four integer parts, and saveCurrentVersionNumber does the same
 * for a version supplied by the caller. Both sets of numbers live in plain fields behind
 * read/write properties.
 */
using System;
using System.IO;
using System.Net;

namespace Dropresize
{
	class UpdateUtil
	{
        /// <summary>
        /// volatile ensures that a thread which sees a non-null instance also sees it fully
        /// constructed.
        /// </summary>
        private static volatile UpdateUtil instance = null;
        private static object syncRoot = new Object();

        private bool hasLaterVersion;
        private string latestVersionString;
        private int latestMilestone;
        private int latestDesign;
        private int latestFeature;
        private int latestBugfix;
        private int currentMilestone;
        private int currentDesign;
        private int currentFeature;
        private int currentBugfix;

        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain an object.
        /// </summary>
        private UpdateUtil(){}

        public static UpdateUtil Instance
        {
            get
            {
                // The check runs once without the lock for the common case and again inside it, so
                // two threads racing past the first check still create only one instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new UpdateUtil();
                    }
                }

                return instance;
            }
        }

        public void getLatestVersionNumber()
        {
            string resp = "";
            // Any network or parse failure is swallowed, and whichever parts were not yet assigned
            // keep their previous values.
            try
            {
                Uri url = new Uri("http://updates.example/Dropresize/Dropresize.ver");
                WebRequest webRequest = WebRequest.Create(url);
                using (WebResponse webResponse = webRequest.GetResponse())
                {
                    Stream stream = webResponse.GetResponseStream();
                    StreamReader reader = new StreamReader(stream);
                    // The raw response, including any trailing newline, is stored before parsing,
                    // so it remains set even if parsing then fails.
                    LatestVersionString = resp = reader.ReadToEnd();
                }
                string[] segs = resp.Split('.');
                LatestMilestone = int.Parse(segs[0]);
                LatestDesign = int.Parse(segs[1]);
                LatestFeature = int.Parse(segs[2]);
                LatestBugfix = int.Parse(segs[3]);
            }
            catch (Exception)
            {
            }
        }

        public void saveCurrentVersionNumber(string currentVersion)
        {
            string[] segs = currentVersion.Split('.');
            CurrentMilestone = int.Parse(segs[0]);
            CurrentDesign = int.Parse(segs[1]);
            CurrentFeature = int.Parse(segs[2]);
            CurrentBugfix = int.Parse(segs[3]);
        }

        /// <summary>
        /// This flag changes only through its setter; neither method in this class assigns it.
        /// </summary>
        public bool HasLaterVersion
        {
            get { return hasLaterVersion; }
            set { hasLaterVersion = value; }
        }

        public string LatestVersionString
        {
            get { return latestVersionString; }
            set { latestVersionString = value; }
        }

        public int LatestMilestone
        {
            get { return latestMilestone; }
            set { latestMilestone = value; }
        }

        public int LatestDesign
        {
            get { return latestDesign; }
            set { latestDesign = value; }
        }

        public int LatestFeature
        {
            get { return latestFeature; }
            set { latestFeature = value; }
        }

        public int LatestBugfix
        {
            get { return latestBugfix; }
            set { latestBugfix = value; }
        }

        public int CurrentMilestone
        {
            get { return currentMilestone; }
            set { currentMilestone = value; }
        }

        public int CurrentDesign
        {
            get { return currentDesign; }
            set { currentDesign = value; }
        }

        public int CurrentFeature
        {
            get { return currentFeature; }
            set { currentFeature = value; }
        }

        public int CurrentBugfix
        {
            get { return currentBugfix; }
            set { currentBugfix = value; }
        }
    }
}
