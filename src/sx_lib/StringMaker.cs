/*
 * Wraps a StringBuilder with helpers for building and parsing text: a small printf-like Format,
 * fixed-layout number-to-text conversions, text-to-number parsing, substring replacement, and word
 * and line splitting. The number conversions rewrite the instance's own builder. Format builds
 * each number in the static change_ instance and appends that instance's builder directly. The
 * static buf_, num_ and change_ are scratch space shared by all instances, so their contents from
 * one call last only until the next call that uses the same scratch.
 */
using System.Text;


namespace Garrimex {
    public class StringMaker {
		/// <summary>
		/// Lowercase hex digit table; entries 0 to 9 also serve decimal output.
		/// </summary>
		static private char[] numtbl = {
		    '0','1','2','3','4','5','6','7','8','9','a','b','c','d','e','f'
	    };
		/// <summary>
		/// Scratch for digits produced lowest first, before they are appended in reverse, highest
		/// first.
		/// </summary>
		static private char[] num_ = new char[256];
		static private StringBuilder buf_ = new StringBuilder(2048);
		static private StringMaker change_ = new StringMaker(256);

		private StringBuilder str_;

		public StringMaker() {
			this.str_ = new StringBuilder();
		}
		public StringMaker(int size) {
			this.str_ = new StringBuilder(size);
		}
		public StringMaker(string s) {
			this.str_ = new StringBuilder(s);
		}
		public StringMaker(string s, int size) {
			this.str_ = new StringBuilder(s, size);
		}

		public char this[int i] {
			get {
				return this.str_[i];
			}
			set {
				this.str_[i] = value;
			}
		}
		public int Length {
			get { return this.str_.Length; }
			set { this.str_.Length = value; }
		}

		public static explicit operator string(StringMaker a) {
			return a.str_.ToString();
		}
		/// <summary>
		/// Returns the internal builder itself, not a copy, so edits through it change this
		/// instance. Format relies on this to append change_ without making a string.
		/// </summary>
		public static explicit operator StringBuilder(StringMaker a) {
			return a.str_;
		}

		public void Set(string s) {
			this.str_.Length = 0;
			this.str_.Append(s);
		}
		public void Add(string s) {
			this.str_.Append(s);
		}
		public void Add(char c) {
			this.str_.Append(c);
		}
		public void Add(int a, string s) {
			this.str_.Insert(a, s);
		}
		public void Clear() {
			this.str_.Length = 0;
		}
		public void Clear(int a) {
			this.str_.Length = a;
		}
		/// <summary>
		/// Supports %d, %x, %f and %s, each taking the next element of args in order, with an
		/// optional width for d and x. Example: Format("%04d/%x", 7, 255) gives "0007/0xff". %d
		/// without a width gives a leading space for non-negative numbers, so 7 becomes " 7".
		/// </summary>
		public void Format(string s, params object[] args)
		{	int a = 0;
			this.str_.Length = 0;
			buf_.Length = 0;
			buf_.Append(s);
			for (int b= 0; b < buf_.Length; ++b) {
				if (buf_[b] == '%') {
					b++;
					object arg = args[a];
					a++;
					bool hasWidth = false;
					bool zeroPad = false;
					int width = 1;
					// The width is read after an optional single 0 flag, so %05d means width 5
					// padded with zeros and %5d means width 5 padded with spaces.
					if (buf_[b] >= '0' && buf_[b] <= '9') {
						hasWidth = true;
						if (buf_[b] == '0') {
							b++;
							zeroPad = true;
						}
						width = 0;
						while (buf_[b] >= '0' && buf_[b] <= '9') {
							width *= 10;
							width += buf_[b] - '0';
							b++;
						}
					}
					// Each conversion accepts several numeric types and bool; any other argument
					// type keeps the zero default. A letter other than d, x, f or s still uses up
					// its argument but writes nothing, and the letter itself is dropped.
					if (buf_[b] == 'd') {
						int ival = 0;
						if (arg is int) {
							ival = (int)arg;
						}
						else if (arg is uint) {
							ival = (int)((uint)arg);
						}
						else if (arg is bool) {
							ival = (((bool)arg) ? 1 : 0);
						}
						else if (arg is float) {
							ival = (int)((float)arg);
						}
						else if (arg is double) {
							ival = (int)((double)arg);
						}
						else if (arg is short) {
							ival = (short)arg;
						}
						else if (arg is byte) {
							ival = (byte)arg;
						}
						else if (arg is ushort) {
							ival = (ushort)arg;
						}
						if (hasWidth) {
							change_.Change(ival, width, zeroPad);
						}
						else {
							change_.Change(ival);
						}
						this.str_.Append((StringBuilder)change_);
					}
					else if (buf_[b] == 'x') {
						uint xval = 0u;
						if (arg is uint) {
							xval = (uint)arg;
						}
						else if (arg is int) {
							xval = (uint)((int)arg);
						}
						else if (arg is bool) {
							xval = (((bool)arg) ? 1u : 0u);
						}
						else if (arg is float) {
							xval = (uint)((float)arg);
						}
						else if (arg is double) {
							xval = (uint)((double)arg);
						}
						else if (arg is short) {
							xval = (uint)((short)arg);
						}
						else if (arg is byte) {
							xval = (byte)arg;
						}
						else if (arg is ushort) {
							xval = (ushort)arg;
						}
						if (hasWidth) {
							change_.ChangeX(xval, width, zeroPad);
						}
						else {
							change_.ChangeX(xval);
						}
						this.str_.Append((StringBuilder)change_);
					}
					else if (buf_[b] == 'f') {
						float f = 0f;
						if (arg is float) {
							f = (float)arg;
						}
						else if (arg is double) {
							f = (float)((double)arg);
						}
						else if (arg is int) {
							f = (int)arg;
						}
						else if (arg is uint) {
							f = (uint)arg;
						}
						else if (arg is bool) {
							f = (((bool)arg) ? 1f : 0f);
						}
						else if (arg is short) {
							f = (short)arg;
						}
						else if (arg is byte) {
							f = (byte)arg;
						}
						else if (arg is ushort) {
							f = (ushort)arg;
						}
						change_.Change(f);
						this.str_.Append((StringBuilder)change_);
					}
					else if (buf_[b] == 's') {
						string text = string.Empty;
						if (arg is string) {
							text = (string)arg;
						}
						else if (arg is bool) {
							text = (((bool)arg) ? "true" : "false");
						}
						this.str_.Append(text);
					}
				} else {
					this.str_.Append(buf_[b]);
				}
			}
		}

		/// <summary>
		/// Writes a sign column, '-' or a space, then the decimal digits. Example: 42 gives " 42"
		/// and -305 gives "-305". Math.Abs on each remainder keeps the digits right for
		/// int.MinValue, whose negation stays negative.
		/// </summary>
		public void Change(int da) {
			this.str_.Length = 0;
			if (da < 0) {
				da = -da;
				this.str_.Append('-');
			}
			else {
				this.str_.Append(' ');
			}
			int length = 0;
			do {
				StringMaker.num_[length] = StringMaker.numtbl[System.Math.Abs(da % 10)];
				da /= 10;
				length++;
			} while (da != 0);
			while (length > 0) {
				length--;
				this.str_.Append(StringMaker.num_[length]);
			}
		}
		/// <summary>
		/// Right-aligns the digits in exactly digit characters, padded with zeros or spaces, and
		/// drops high digits that do not fit. With space padding the minus sign goes just left of
		/// the digits, or in the first column if the digits fill the width; with zero padding it
		/// always goes in the first column. Example: -42 at width 5 gives "  -42", or "-0042" when
		/// zero padded.
		/// </summary>
		public void Change(int da, int digit, bool zero) {
			bool minus = false;
			if (da < 0) {
				minus = true;
				da = -da;
			}
			this.str_.Length = digit;
			for (int i = 0; i < digit; i++) {
				this.str_[i] = (zero ? '0' : ' ');
			}
			digit--;
			while (true) {
				this.str_[digit] = StringMaker.numtbl[System.Math.Abs(da % 10)];
				da /= 10;
				digit--;
				if (da == 0) {
					break;
				}
				if (digit < 0) {
					break;
				}
			}
			if (minus) {
				if (!zero) {
					if (digit >= 0) {
						this.str_[digit] = '-';
					}
					else {
						this.str_[0] = '-';
					}
				}
				else {
					this.str_[0] = '-';
				}
			}
		}
		/// <summary>
		/// Writes "0x" and then lowercase hex with no padding: 255 gives "0xff" and 0 gives "0x0".
		/// </summary>
		public void ChangeX(uint da) {
			this.str_.Length = 0;
			this.str_.Append("0x");
			int length = 0;
			do {
				StringMaker.num_[length] = StringMaker.numtbl[(int)(da & 15u)];
				da >>= 4;
				length++;
			}
			while (da != 0);
			while (length > 0) {
				length--;
				this.str_.Append(StringMaker.num_[length]);
			}
		}
		/// <summary>
		/// Reserves two extra columns for the prefix and right-aligns the hex digits. It then
		/// writes "0x" just left of the digits when space padded, or at the start when zero padded
		/// or when fewer than two columns are left. Example: 0xab at width 4 gives "  0xab", or
		/// "0x00ab" when zero padded.
		/// </summary>
		public void ChangeX(uint da, int digit, bool zero) {
			digit += 2;
			this.str_.Length = digit;
			for (int i = 0; i < digit; i++) {
				this.str_[i] = (zero ? '0' : ' ');
			}
			digit--;
			while (true) {
				this.str_[digit] = StringMaker.numtbl[(int)(da & 15u)];
				da >>= 4;
				digit--;
				if (da == 0u) {
					break;
				}
				if (digit < 0) {
					break;
				}
			}
			if (zero || digit < 1) {
				digit = 1;
			}
			this.str_[digit] = 'x';
			this.str_[digit - 1] = '0';
		}

		/// <summary>
		/// Prints eight significant digits. val is scaled into the range 1 to 10 while the integer
		/// digits are counted, then each digit is taken from the integer part and the remainder is
		/// multiplied by ten. The integer digits use up the eight first and the rest go after the
		/// point; with eight or more integer digits, ".0" is appended instead. Example: 3.5f gives
		/// " 3.5000000" and -123.25f gives "-123.25000".
		/// </summary>
		public void Change(float _f) {
			this.str_.Length = 0;
			if (float.IsNaN(_f)) {
				this.str_.Append(" NAN      ");
				return;
			}
			if (float.IsInfinity(_f)) {
				this.str_.Append(_f < 0 ? "-INF      " : " INF      ");
				return;
			}
			double val = _f;
			if (val < 0.0) {
				val = -val;
				this.str_.Append('-');
			}
			else {
				this.str_.Append(' ');
			}
			int intDigits = 1;
			while (val >= 10.0) {
				val *= 0.1;
				intDigits++;
			}
			int i = 8 - intDigits;
			while (intDigits > 0) {
				int digitValue = (int)val;
				this.str_.Append(StringMaker.numtbl[digitValue]);
				val -= digitValue;
				val *= 10.0;
				intDigits--;
			}
			if (i <= 0) {
				this.str_.Append(".0");
				return;
			}
			this.str_.Append('.');
			while (i > 0) {
				int digitValue = (int)val;
				this.str_.Append(StringMaker.numtbl[digitValue]);
				val -= digitValue;
				val *= 10.0;
				i--;
			}
		}
		/// <summary>
		/// Parses an optional '-' and then decimal digits, stopping at the first other character,
		/// so "-12ab" gives -12. A leading space, as Change(int) writes for non-negative values,
		/// stops parsing at once and gives 0.
		/// </summary>
		public int Change() {
			int val = 0;
			int pos = 0;
			bool minus = false;
			if (this.str_[pos] == '-') {
				pos++;
				minus = true;
			}
			while (pos < this.str_.Length && this.str_[pos] >= '0' && this.str_[pos] <= '9') {
				val = val * 10 + (this.str_[pos] - '0');
				pos++;
			}
			if (!minus) {
				return val;
			}
			return -val;
		}
		/// <summary>
		/// Skips a "0x" prefix only when more characters follow it, then reads hex digits of either
		/// case up to the first other character. Example: "0x1F" gives 31; digits beyond the eighth
		/// shift the highest ones out of the uint.
		/// </summary>
		public uint ChangeX() {
			uint val = 0u;
			int pos = 0;
			if (2 < this.str_.Length && this.str_[0] == '0' && this.str_[1] == 'x') {
				pos = 2;
			}
			while (pos < this.str_.Length) {
				if (this.str_[pos] >= '0' && this.str_[pos] <= '9') {
					val = (val << 4) + (uint)(this.str_[pos] - '0');
				}
				else {
					if (this.str_[pos] >= 'a' && this.str_[pos] <= 'f') {
						val = (val << 4) + (uint)(this.str_[pos] - 'a' + 10);
					}
					else {
						if (this.str_[pos] < 'A' || this.str_[pos] > 'F') {
							return val;
						}
						val = (val << 4) + (uint)(this.str_[pos] - 'A' + 10);
					}
				}
				pos++;
			}
			return val;
		}
		/// <summary>
		/// Parses an optional '-', then integer digits, then an optional '.' fraction whose digits
		/// are weighted by shrinking powers of ten. Example: "-2.25" gives -2.25. No exponent is
		/// read.
		/// </summary>
		public float ChangeF() {
			double val = 0.0;
			int pos = 0;
			bool minus = false;
			if (this.str_[pos] == '-') {
				pos++;
				minus = true;
			}
			while (pos < this.str_.Length && this.str_[pos] >= '0' && this.str_[pos] <= '9') {
				val *= 10.0;
				val += this.str_[pos] - '0';
				pos++;
			}
			if (pos < this.str_.Length && this.str_[pos] == '.') {
				double frac = 0.0;
				double scale = 1.0;
				pos++;
				while (pos < this.str_.Length && this.str_[pos] >= '0' && this.str_[pos] <= '9') {
					scale *= 0.1;
					frac += (this.str_[pos] - '0') * scale;
					pos++;
				}
				val += frac;
			}
			if (!minus) {
				return (float)val;
			}
			return (float)(-val);
		}
		/// <summary>
		/// Replaces each occurrence of a with b, scanning a copy in buf_ from left to right while
		/// str_ is rebuilt. Matches do not overlap and replaced text is not scanned again. Example:
		/// replacing "aa" with "b" in "aaa" gives "ba".
		/// </summary>
		public void Change(string a, string b)
		{
			buf_.Length = this.str_.Length;
			for (int i = 0; i < this.str_.Length; i++) {
				buf_[i] = this.str_[i];
			}
			this.str_.Length = 0;
			int j = 0;
			while (j < buf_.Length) {
				if (a.Length <= buf_.Length - j) {
					bool match = true;
					for (int k = 0; k < a.Length; k++) {
						if (a[k] != buf_[j + k]) {
							match = false;
							break;
						}
					}
					if (match) {
						j += a.Length;
						this.str_.Append(b);
						continue;
					}
				}
				this.str_.Append(buf_[j++]);
			}
		}
		/// <summary>
		/// Returns the leading run of characters above ' ', treating spaces and control characters
		/// as separators, and leaves this instance unchanged. Leading whitespace yields an empty
		/// string.
		/// </summary>
		public string Word() {
			buf_.Length = this.str_.Length;
			int i;
			for (i = 0; i < this.str_.Length; i++) {
				if (this.str_[i] <= ' ') break;
				buf_[i] = this.str_[i];
			}
			buf_.Length = i;
			return buf_.ToString();
		}
		/// <summary>
		/// Removes the first word and the whitespace after it in place, so alternating Word and
		/// Next walks the tokens. Example: for "move 10 20", Word gives "move" and Next leaves "10
		/// 20".
		/// </summary>
		public void Next() {
			int i;
			for (i = 0; i < this.str_.Length; i++) {
				if (this.str_[i] <= ' ') break;
			}
			for (; i < this.str_.Length; i++) {
				if (this.str_[i] > ' ') break;
			}
			int dst = 0;
			while (i < this.str_.Length) {
				this.str_[dst++] = this.str_[i++];
			}
			this.str_.Length = dst;
		}
		/// <summary>
		/// Removes and returns the text up to and including the first newline, or all of it when
		/// there is none, and moves the rest to the front of this instance.
		/// </summary>
		public string Line() {
			buf_.Length = this.str_.Length;
			int i;
			for (i = 0; i < this.str_.Length; i++) {
				buf_[i] = this.str_[i];
				if (this.str_[i] == '\n') {
					i++;
					break;
				}
			}
			buf_.Length = i;
			int dst = 0;
			while (i < this.str_.Length) {
				this.str_[dst++] = this.str_[i++];
			}
			this.str_.Length = dst;
			return buf_.ToString();
		}

		/// <summary>
		/// Compares the lengths, then each character in turn.
		/// </summary>
		public bool Equals(StringMaker b) {
			StringBuilder stringBuilder = (StringBuilder)b;
			if (this.str_.Length != stringBuilder.Length) {
				return false;
			}
			for (int i = 0; i < this.str_.Length; i++) {
				if (this.str_[i] != stringBuilder[i]) {
					return false;
				}
			}
			return true;
		}
		public bool Equals(string chk) {
			if (this.str_.Length != chk.Length) {
				return false;
			}
			for (int i = 0; i < this.str_.Length; i++) {
				if (this.str_[i] != chk[i]) {
					return false;
				}
			}
			return true;
		}
	}
}
