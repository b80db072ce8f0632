/*
 * Defines the characters that Duration.Item.Parse recognises; they are constants so they can serve
 * as case labels in its switch.
 */
namespace Ixvirio.Source.RFC5545.Duration
{
    public sealed class Parameter
    {
        public const char Year = 'Y';
        public const char Week = 'W';
        public const char Day = 'D';
        public const char Hour = 'H';
        public const char Minute = 'M';
        public const char Second = 'S';
        public const char LeadingCharacter = 'P';
        public const char CharacterToIgnore = 'T';
    }
}
