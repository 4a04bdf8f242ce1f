// Stand-in for SQL Server (see ServidorSql.cs): reading the values SqlClient sends in TDS,
// and writing the tokens of its answers. It runs no SQL.
using System;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    sealed class Lector
    {
        public readonly byte[] Datos;
        public int Pos;
        static readonly Encoding Ansi = Encoding.GetEncoding(1252);

        public Lector(byte[] datos) { Datos = datos; }

        public byte U8() => Datos[Pos++];
        public int U16() { Pos += 2; return BitConverter.ToUInt16(Datos, Pos - 2); }
        public int I32() { Pos += 4; return BitConverter.ToInt32(Datos, Pos - 4); }
        public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(Datos, Pos, b, 0, n); Pos += n; return b; }
        public string Ucs2(int caracteres) => Encoding.Unicode.GetString(Bytes(caracteres * 2));
        /// <summary>Skips ALL_HEADERS (the transaction descriptor and such).</summary>
        public void SaltarCabeceras() { Pos += BitConverter.ToInt32(Datos, Pos); }

        static long Entero(byte[] b, int desde, int n)
        {
            long v = 0;
            for (int i = n - 1; i >= 0; i--) v = v << 8 | b[desde + i];
            return v;
        }

        /// <summary>An RPC parameter's TYPE_INFO and value, as a .NET value (DBNull.Value for NULL).</summary>
        public object Valor()
        {
            byte tipo = U8();
            switch (tipo)
            {
                case 0x1F: return DBNull.Value;
                case 0x30: return Fijo(0x26, Bytes(1));
                case 0x34: return Fijo(0x26, Bytes(2));
                case 0x38: return Fijo(0x26, Bytes(4));
                case 0x7F: return Fijo(0x26, Bytes(8));
                case 0x32: return Fijo(0x68, Bytes(1));
                case 0x3B: return Fijo(0x6D, Bytes(4));
                case 0x3E: return Fijo(0x6D, Bytes(8));
                case 0x7A: return Fijo(0x6E, Bytes(4));
                case 0x3C: return Fijo(0x6E, Bytes(8));
                case 0x3A: return Fijo(0x6F, Bytes(4));
                case 0x3D: return Fijo(0x6F, Bytes(8));
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:
                    { U8(); int n = U8(); return n == 0 ? DBNull.Value : Fijo(tipo, Bytes(n)); }
                case 0x37: case 0x3F: case 0x6A: case 0x6C:
                    {
                        U8(); byte precision = U8(), escala = U8(); int n = U8();
                        if (n == 0) return DBNull.Value;
                        var b = Bytes(n);
                        var partes = new int[4];
                        for (int i = 0; i < (n - 1) / 4; i++) partes[i] = BitConverter.ToInt32(b, 1 + 4 * i);
                        return new SqlDecimal(precision, escala, b[0] == 1, partes).Value;
                    }
                case 0x28: { int n = U8(); return n == 0 ? DBNull.Value : (object)new DateTime(Entero(Bytes(3), 0, 3) * TimeSpan.TicksPerDay); }
                case 0x2A:
                    {
                        int escala = U8(), n = U8();
                        if (n == 0) return DBNull.Value;
                        var b = Bytes(n);
                        long tiempo = Entero(b, 0, n - 3);
                        for (int i = escala; i < 7; i++) tiempo *= 10;
                        return new DateTime(Entero(b, n - 3, 3) * TimeSpan.TicksPerDay + tiempo);
                    }
                case 0xA5: case 0xA7: case 0xAD: case 0xAF: case 0xE7: case 0xEF:
                    {
                        int maximo = U16();
                        // The five collation bytes are skipped, so non-Unicode text is always read
                        // as code page 1252 in this stub, whereas SQL Server decodes it by the
                        // collation the client sends.
                        if (tipo == 0xA7 || tipo == 0xAF || tipo == 0xE7 || tipo == 0xEF) Bytes(5);
                        byte[] b;
                        if (maximo == 0xFFFF) b = Plp();
                        else { int n = U16(); b = n == 0xFFFF ? null : Bytes(n); }
                        return Texto(tipo, b);
                    }
                case 0x22: case 0x23: case 0x63:
                    {
                        I32();
                        if (tipo != 0x22) Bytes(5);
                        int n = I32();
                        return Texto(tipo, n == -1 ? null : Bytes(n));
                    }
                // Any type byte not listed above throws in this stub, while SQL Server accepts
                // every parameter type SqlClient can send.
                default: throw new NotSupportedException($"TDS type 0x{tipo:X2} is not decoded by the stand-in");
            }
        }

        byte[] Plp()
        {
            Pos += 8;
            if (BitConverter.ToInt64(Datos, Pos - 8) == -1) return null;
            var m = new MemoryStream();
            for (int n; (n = I32()) > 0; ) m.Write(Bytes(n), 0, n);
            return m.ToArray();
        }

        static object Texto(byte tipo, byte[] b)
        {
            if (b == null) return DBNull.Value;
            if (tipo == 0xE7 || tipo == 0xEF || tipo == 0x63) return Encoding.Unicode.GetString(b);
            if (tipo == 0xA7 || tipo == 0xAF || tipo == 0x23) return Ansi.GetString(b);
            return b;
        }

        static object Fijo(byte tipo, byte[] b)
        {
            int n = b.Length;
            switch (tipo)
            {
                case 0x26: return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b, 0) : n == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                case 0x68: return b[0] != 0;
                case 0x6D: return n == 4 ? BitConverter.ToSingle(b, 0) : (object)BitConverter.ToDouble(b, 0);
                case 0x6E: return n == 4 ? BitConverter.ToInt32(b, 0) / 10000m : ((long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
                case 0x6F: return n == 4 ? new SqlDateTime(BitConverter.ToUInt16(b, 0), BitConverter.ToUInt16(b, 2) * 60 * 300).Value
                                         : new SqlDateTime(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4)).Value;
                default: return new Guid(b);
            }
        }
    }

    /// <summary>A result column's (or output value's) TDS type, picked from the .NET type.</summary>
    sealed class Columna
    {
        byte tipo, largo, escala;
        bool max;

        public static Columna De(Type t, object[] valores)
        {
            var c = new Columna { tipo = 0x26 };
            if (t == typeof(int)) c.largo = 4;
            else if (t == typeof(long)) c.largo = 8;
            else if (t == typeof(short)) c.largo = 2;
            else if (t == typeof(byte)) c.largo = 1;
            else if (t == typeof(bool)) { c.tipo = 0x68; c.largo = 1; }
            else if (t == typeof(double)) { c.tipo = 0x6D; c.largo = 8; }
            else if (t == typeof(float)) { c.tipo = 0x6D; c.largo = 4; }
            else if (t == typeof(decimal)) { c.tipo = 0x6A; c.escala = (byte)valores.OfType<decimal>().Select(d => decimal.GetBits(d)[3] >> 16 & 0xFF).DefaultIfEmpty(0).Max(); }
            else if (t == typeof(DateTime)) c.tipo = 0x2A;
            else if (t == typeof(byte[])) { c.tipo = 0xA5; c.max = valores.OfType<byte[]>().Any(b => b.Length > 8000); }
            else { c.tipo = 0xE7; c.max = valores.Any(v => !(v is DBNull) && v != null && Convert.ToString(v).Length > 4000); }
            return c;
        }

        public void TipoInfo(Escritor e)
        {
            e.Bytes(tipo);
            // Decimals always go out with precision 38 and the largest scale found among the
            // column's values, unlike SQL Server, which sends the column's declared precision and
            // scale.
            if (tipo == 0x6A) e.Bytes(17, 38, escala);
            else if (tipo == 0x2A) e.Bytes(7);
            else if (tipo == 0xA5 || tipo == 0xE7) { e.U16(max ? 0xFFFF : 8000); if (tipo == 0xE7) e.Bytes(Escritor.Intercalacion); }
            else e.Bytes(largo);
        }

        public void Valor(Escritor e, object v)
        {
            bool nulo = v == null || v is DBNull;
            if (tipo == 0xA5 || tipo == 0xE7)
            {
                var b = nulo ? null : v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v));
                if (!max) { e.U16(nulo ? 0xFFFF : b.Length); if (!nulo) e.Bytes(b); return; }
                e.I64(nulo ? -1 : b.Length);
                if (nulo) return;
                if (b.Length > 0) { e.I32(b.Length); e.Bytes(b); }
                e.I32(0);
                return;
            }
            if (nulo) { e.Bytes(0); return; }
            switch (tipo)
            {
                case 0x26: e.Bytes(largo); e.Bytes(BitConverter.GetBytes(Convert.ToInt64(v)).Take(largo).ToArray()); break;
                case 0x68: e.Bytes(1, (byte)((bool)v ? 1 : 0)); break;
                case 0x6D: e.Bytes(largo); e.Bytes(largo == 8 ? BitConverter.GetBytes((double)v) : BitConverter.GetBytes((float)v)); break;
                case 0x6A:
                    var d = SqlDecimal.ConvertToPrecScale(new SqlDecimal((decimal)v), 38, escala);
                    e.Bytes(17, (byte)(d.IsPositive ? 1 : 0));
                    foreach (var parte in d.Data) e.I32(parte);
                    break;
                case 0x2A:
                    var f = (DateTime)v;
                    e.Bytes(8);
                    e.Bytes(BitConverter.GetBytes(f.TimeOfDay.Ticks).Take(5).ToArray());
                    e.Bytes(BitConverter.GetBytes(f.Ticks / TimeSpan.TicksPerDay).Take(3).ToArray());
                    break;
            }
        }
    }

    sealed class Escritor
    {
        readonly MemoryStream m = new MemoryStream();
        /// <summary>SQL_Latin1_General_CP1_CI_AS (code page 1252).</summary>
        public static readonly byte[] Intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public byte[] ToArray() => m.ToArray();
        public void Bytes(params byte[] b) => m.Write(b, 0, b.Length);
        public void U16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
        public void I32(int v) => Bytes(BitConverter.GetBytes(v));
        public void I64(long v) => Bytes(BitConverter.GetBytes(v));
        public static byte[] BVarchar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

        public void Env(byte tipo, byte[] nuevo, byte[] viejo)
        {
            Bytes(0xE3); U16(1 + nuevo.Length + viejo.Length); Bytes(tipo); Bytes(nuevo); Bytes(viejo);
        }

        public Escritor Done(byte token, int estado, int comando, long filas)
        {
            Bytes(token); U16(estado); U16(comando); I64(filas);
            return this;
        }

        public void Error(int numero, string mensaje, string procedimiento)
        {
            var texto = Encoding.Unicode.GetBytes(mensaje);
            var servidor = BVarchar("StandIn");
            var proc = BVarchar(procedimiento);
            Bytes(0xAA); U16(4 + 1 + 1 + 2 + texto.Length + servidor.Length + proc.Length + 4);
            I32(numero); Bytes(1, 16); U16(mensaje.Length); Bytes(texto); Bytes(servidor); Bytes(proc); I32(1);
        }

        /// <summary>COLMETADATA, ROWs, then DONE (or DONEINPROC) with more results to come.</summary>
        public void Tabla(DataTable t, byte done)
        {
            var columnas = t.Columns.Cast<DataColumn>()
                .Select(c => Columna.De(c.DataType, t.Rows.Cast<DataRow>().Select(r => r[c]).ToArray())).ToArray();
            Bytes(0x81); U16(columnas.Length);
            for (int i = 0; i < columnas.Length; i++)
            {
                // Each column is sent with user type 0 and only the nullable flag set, regardless
                // of the DataColumn's settings, while SQL Server sends each column's own flags.
                I32(0); U16(1); columnas[i].TipoInfo(this); Bytes(BVarchar(t.Columns[i].ColumnName));
            }
            foreach (DataRow fila in t.Rows)
            {
                Bytes(0xD1);
                for (int i = 0; i < columnas.Length; i++) columnas[i].Valor(this, fila[i]);
            }
            Done(done, 0x11, 0xC1, t.Rows.Count);
        }

        /// <summary>RETURNVALUE for an output parameter.</summary>
        public void ValorDevuelto(int indice, string nombre, object valor)
        {
            var c = Columna.De(valor == null || valor is DBNull ? typeof(string) : valor.GetType(), new[] { valor });
            Bytes(0xAC); U16(indice); Bytes(BVarchar(nombre)); Bytes(1); I32(0); U16(1);
            c.TipoInfo(this); c.Valor(this, valor);
        }
    }
}
