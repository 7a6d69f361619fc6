/*
 * Delegate type for a handler that receives one Config object from Beacon.Logic.
 */
using UnityEngine;
using Beacon.Logic;

public delegate void ConfigDalegate(Config config);
