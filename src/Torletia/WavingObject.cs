/*
 * Pairs a transform with a list of integer vertex indices.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torletia
{
    internal class WavingObject
    {
        public Transform t;
        public List<int> vertices = new List<int>();
    }
}
