/*
 * Pairs a DocumentEnum value with a prefab GameObject as serializable data.
 */
using System;
using ResumePlease.Interview.Document;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DocumentPrefabConfig
    {
        public DocumentEnum document;
        public GameObject prefab;
    }
}
