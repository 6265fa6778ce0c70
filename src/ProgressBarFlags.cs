/*
 * Bit flags for progress bar orientation plus an Increment option, combinable with bitwise OR.
 */
using UnityEngine;
using System;
[Flags()]
public enum ProgressBarFlags { Horizontal = 0x01, Vertical = 0x02, Increment = 0x04 };
