/*
 * Plain data record of the options applied to one watch folder, read and written through its
 * properties. Identity rests on the watch folder path alone: ToString, Equals and GetHashCode all
 * use WatchPath. Two records with the same path therefore count as equal whatever their other
 * options.
 */
using System;

namespace Dropresize
{
    public class ResizeSettings
    {
        private string watchPath;
        public string WatchPath
        {
            get { return watchPath; }
            set { watchPath = value; }
        }

        private bool resize;
        public bool Resize
        {
            get { return resize; }
            set { resize = value; }
        }

        private int sizeWidth;
        public int SizeWidth
        {
            get { return sizeWidth; }
            set { sizeWidth = value; }
        }

        private int sizeHeight;
        public int SizeHeight
        {
            get { return sizeHeight; }
            set { sizeHeight = value; }
        }

        private int resizeType;
        public int ResizeType
        {
            get { return resizeType; }
            set { resizeType = value; }
        }

        private int resizeMethod;
        public int ResizeMethod
        {
            get { return resizeMethod; }
            set { resizeMethod = value; }
        }

        private string prefix;
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        private string suffix;
        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }

        private bool greyscale;
        public bool Greyscale
        {
            get { return greyscale; }
            set { greyscale = value; }
        }

        private bool allowBlowUp;
        public bool AllowBlowUp
        {
            get { return allowBlowUp; }
            set { allowBlowUp = value; }
        }

        private bool includeSubdirs;
        public bool IncludeSubdirs
        {
            get { return includeSubdirs; }
            set { includeSubdirs = value; }
        }

        private bool usingBackup;
        public bool UsingBackup
        {
            get { return usingBackup; }
            set { usingBackup = value; }
        }

        private string backupPath;
        public string BackupPath
        {
            get { return backupPath; }
            set { backupPath = value; }
        }

        private bool runExe;
        public bool RunExe
        {
            get { return runExe; }
            set { runExe = value; }
        }

        private string exePath;
        public string ExePath
        {
            get { return exePath; }
            set { exePath = value; }
        }

        /// <summary>
        /// Stored together with ExePath in ResizeQueue.ToRun when a resize for this folder succeeds
        /// and RunExe is set.
        /// </summary>
        private string exeParams;
        public string ExeParams
        {
            get { return exeParams; }
            set { exeParams = value; }
        }

        private int jpegQuality;
        public int JPEGQuality
        {
            get { return jpegQuality; }
            set { jpegQuality = value; }
        }

        private bool includeExif;
        public bool IncludeExif
        {
            get { return includeExif; }
            set { includeExif = value; }
        }

        /// <summary>
        /// Returns WatchPath, which is the value Equals compares against when given another record.
        /// </summary>
        public override string ToString()
        {
            return this.WatchPath;
        }

        /// <summary>
        /// Compares WatchPath with another record's WatchPath, or directly with obj otherwise, so a
        /// record also equals a string holding the same path. A record whose WatchPath is "photos"
        /// equals both another record with "photos" and the string "photos". The comparison is
        /// ordinal and case-sensitive, and WatchPath must be set because it is dereferenced.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.WatchPath.Equals(obj is ResizeSettings ? obj.ToString() : obj);
        }

        /// <summary>
        /// Hashes only WatchPath so that the result agrees with Equals between records. WatchPath
        /// must be non-null here too.
        /// </summary>
        public override int GetHashCode()
        {
            return this.WatchPath.GetHashCode();
        }
    }
}
