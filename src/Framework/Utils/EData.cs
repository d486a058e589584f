/*
 * Stores a struct value next to a random GUID code and a hash of both, and checks them on every
 * access. Write recomputes the hash. If _value, _code or _curHash no longer match, as after a
 * change that bypasses Write, IsValid turns false, Read returns the error value and Write ignores
 * new values. The copy constructor carries all four fields, so a copy keeps the source's code and
 * validity.
 */
using System;
using System.Linq;
using FJson.Core;

namespace Framework.Utils
{
    public class EData<T> where T : struct
    {
        [FSerialize] private T _value;
        [FSerialize] private int _curHash;
        [FSerialize] private readonly string _code;
        private readonly T _errorValue;

        public EData(EData<T> eData)
        {
            _errorValue = eData._errorValue;
            _code = eData._code;
            _value = eData._value;
            _curHash = eData._curHash;
        }

        public EData(T value)
        {
            // _errorValue is set only here and in the copy constructor, so a failed check reads as
            // default(T), which is 0 for numbers.
            _errorValue = default;
            _code = Guid.NewGuid().ToString();
            _value = value;
            _curHash = ECode(_value, _code);
        }

        public T Read
        {
            get
            {
                if (!IsValid) return _errorValue;
                return _value;
            }
        }

        public void Write(T value)
        {
            if (!IsValid) return;
            _value = value;
            _curHash = ECode(_value, _code);
        }

        public bool IsValid
        {
            get
            {
                var curCode = ECode(_value, _code);
                return curCode == _curHash;
            }
        }

        private int ECode(T value, string code)
        {
            // The hash (FNV-1a over the characters) must be the same in every process, so that a
            // hash loaded from saved data still matches.
            return (string.Format("{0}{1}{2}{3}{4}", value, code, value.GetHashCode(), value, value))
                   .Aggregate(-2128831035, (hash, c) => unchecked((hash ^ c) * 16777619));
        }
    }
}
