/*
 * Names the battery states the UI can show: five charge levels, Unknown and Charging, plus four
 * separate Baffin levels.
 */
using JalriLix.Models;
using System ;
using System.Windows;

namespace JalriLix.Controls
{
        public enum BatteryStatusUi
        {
            Full,
            HalfFull,
            Half,
            HalfEmpty,
            Empty,
            Unknown,
            Charging,
            BaffinFull,
            BaffinHalf,
            BaffinLow,
            BaffinEmpty
        }
 }
