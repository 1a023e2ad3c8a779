/*
 * Keeps a list of saved files, each with its path, save time and type labels, in memory and
 * mirrored to an encrypted JSON file in the temp folder. The single lazy instance loads that file
 * once. Every AddFile appends to the list and then rewrites the whole file through
 * EncryptionHelper, newest entries first. All reads come from the in-memory list, so later changes
 * to the file on disk are not seen.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Models;
using Extensions;

namespace Frameworks
{
    public class FileTracker
    {
        private static readonly Lazy<FileTracker> _instance = new Lazy<FileTracker>(() => new FileTracker());
        private readonly string _storageFilePath;
        private List<TrackedFile> _trackedFiles;

        public static FileTracker Instance => _instance.Value;

        private FileTracker()
        {
            // Creating an empty file on first run lets LoadTrackedFiles read it, and the zero
            // length then yields an empty list.
            _storageFilePath = Path.Combine(StringExtensions.GetTempFilePath(""), "trackedFiles.json");
            if (!File.Exists(_storageFilePath))
            {
                // Create an empty file
                var file = File.Create(_storageFilePath);
                file.Close();
            }
            _trackedFiles = LoadTrackedFiles();
        }


        /// <summary>
        /// Adds the Hidden flag only when it is absent and keeps all other attributes.
        /// </summary>
        private void SetHiddenAttribute(string path)
        {
            FileAttributes attributes = File.GetAttributes(path);
            if ((attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                File.SetAttributes(path, attributes | FileAttributes.Hidden);
            }
        }

        private List<TrackedFile> LoadTrackedFiles()
        {

            // A new, empty store holds no files; Mono refuses to decrypt zero bytes.
            if (File.Exists(_storageFilePath) && new FileInfo(_storageFilePath).Length > 0)
            {
                string encryptedJson = File.ReadAllText(_storageFilePath);
                string decryptedJson = EncryptionHelper.Decrypt(encryptedJson);
                // A decrypted JSON "null" deserializes to null and is replaced by an empty list.
                // Content not written by SaveTrackedFiles throws in Decrypt.
                return JsonConvert.DeserializeObject<List<TrackedFile>>(decryptedJson) ?? new List<TrackedFile>();
            }
            else
            {
                return new List<TrackedFile>();
            }
        }

        private void SaveTrackedFiles()
        {
            // The saved file is ordered newest first, while the in-memory list keeps insertion
            // order, which is why readers sort again.
            var sorted = _trackedFiles.OrderByDescending(f => f.SavedAt).ToList();

            var json = JsonConvert.SerializeObject(sorted);
            string encryptedJson = EncryptionHelper.Encrypt(json);
            File.WriteAllText(_storageFilePath, encryptedJson);
        }

        /// <summary>
        /// FileName is the last path component, for example b.wav from C:\a\b.wav. SavedAt is local
        /// time.
        /// </summary>
        public void AddFile(string filePath, string captureType, string audioType, string programType)
        {
            var trackedFile = new TrackedFile
            {
                FileName = Path.GetFileName(filePath),
                FilePath = filePath,
                SavedAt = DateTime.Now,
                CaptureType = captureType,
                AudioType = audioType,
                ProgramType = programType,
            };

            _trackedFiles.Add(trackedFile);

            SaveTrackedFiles();
        }

        public void AddFile(TrackedFile trackedFile)
        {
            _trackedFiles.Add(trackedFile);

            SaveTrackedFiles();
        }

        public List<TrackedFile> GetTrackedFiles()
        {
            // ToList returns a new list, so callers may change it without touching the stored
            // list, although the TrackedFile objects are shared.
            return _trackedFiles.OrderByDescending(f => f.SavedAt).ToList();
        }

        /// <summary>
        /// Returns null when nothing is tracked. OrderByDescending is stable, so among equal
        /// SavedAt values the one added first is returned.
        /// </summary>
        public TrackedFile GetLastAudio()
        {
            var lastAudioFile = _trackedFiles
                .OrderByDescending(f => f.SavedAt) // Sort by SavedAt in descending order
                .FirstOrDefault();                // Get the first item, which will be the latest

            return lastAudioFile;
        }
    }
}
