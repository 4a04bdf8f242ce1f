/*
 * Represents a time slot as a start time, an end time and an eight-entry string array. Entry 0
 * holds a "HH:mm - HH:mm" label, and entries 1 to 7 mirror the columns D1 to D7 of a
 * dsHorarios.SemanaRow. Instances are built empty, from an hour, from another instance or from a
 * row, and NewSemanaTable writes them back out. ExisteEnlace tells whether one slot ends where
 * another begins.
 */
using System;

namespace Datos
{
    public class HoraSemana
    {
        private DateTime t1;
        private DateTime t2;

        public void IngresarHora(DateTime t1, DateTime t2)
        {
            // Formats the label from the arguments only, leaving the stored times unchanged;
            // FormarHora builds it from the stored times instead.
            this.Semana[0] = t1.ToString("HH:mm") + " - " + t2.ToString("HH:mm");
        }

        public void IngresarHora(int t1, int t2)
        {
            // Pads hours below 10 with a leading zero and fixes the minutes to 00. For example, 8
            // and 14 give "08:00 - 14:00".
            this.Semana[0] = string.Format("{1}{0}:00", t1, (t1 < 10 ? "0" : "")) + " - " +
                string.Format("{1}{0}:00", t2, (t2 < 10 ? "0" : ""));
        }


        public HoraSemana()
        {
            this.t1 = DateTime.Today;
            this.t2 = DateTime.Today;
        }
        public HoraSemana(DateTime horaInicio)
        {
            this.t1 = horaInicio;
            this.t2 = DateTime.Today;
        }
        public HoraSemana(int horaInicio)
        {
            // For example, 9 gives today at 09:00. The end time stays at today's midnight.
            this.t1 = DateTime.Today.AddHours(horaInicio);
            this.t2 = DateTime.Today;
        }

        public HoraSemana(HoraSemana original)
        {
            this.t1 = original.t1;
            this.t2 = original.t2;
            // Copies only entries 1 to 7, so the label in entry 0 stays "". Copiar also copies the
            // label.
            for (int a = 1; a < 8; a++)
                this.Semana[a] = original.Semana[a];
        }

        public HoraSemana(dsHorarios.SemanaRow row)
        {
            this.t1 = row.HoraIni;
            this.t2 = row.HoraFin;
            this.Semana[1] = row.D1;
            this.Semana[2] = row.D2;
            this.Semana[3] = row.D3;
            this.Semana[4] = row.D4;
            this.Semana[5] = row.D5;
            this.Semana[6] = row.D6;
            this.Semana[7] = row.D7;
        }

        // Sirve para comparar si terminan y comienzan en la misma hora (para ver si se unen)
        public bool ExisteEnlace(DateTime comparar)
        {
            // Only hour and minute are compared, so 10:30 on different dates still counts as a
            // link.
            return (this.t2.Hour == comparar.Hour && this.t2.Minute == comparar.Minute);
        }

        public bool ExisteEnlace(HoraSemana comparar)
        {
            return (this.t2.Hour == comparar.t1.Hour && this.t2.Minute == comparar.t1.Minute);
        }

        public void Limpiar()
        {
            this.t1 = DateTime.Today;
            this.t2 = DateTime.Today;
            for (int a = 1; a < 8; a++)
                this.Semana[a] = "";
        }

        public void Copiar(HoraSemana original)
        {
            this.t1 = original.t1;
            this.t2 = original.t2;
            for (int a = 0; a < 8; a++)
                this.Semana[a] = original.Semana[a];
        }

        public DateTime HoraInicio
        {
            get { return this.t1; }
            set { this.t1 = value; }
        }

        public DateTime HoraFin
        {
            get { return this.t2; }
            set { this.t2 = value; }
        }

        public int MinutosInicio(DateTime horaComparar)
        {
            // Works in minutes since midnight. For example, a start of 08:15 and a comparison of
            // 09:00 give 540 - 495 = 45. A comparison earlier than the start gives a negative
            // result.
            int h1 = this.t1.Hour * 60 + this.t1.Minute;
            int h2 = horaComparar.Hour * 60 + horaComparar.Minute;
            return h2 - h1;
        }

        public void FormarHora()
        {
            this.Semana[0] = t1.ToString("HH:mm") + " - " + t2.ToString("HH:mm");
        }

        public dsHorarios.SemanaDataTable NewSemanaTable()
        {
            // A new dataset is created on each call, so the returned table holds exactly this one
            // row.
            dsHorarios ds = new dsHorarios();
            dsHorarios.SemanaRow row = ds.Semana.NewSemanaRow();
            row.HoraIni = t1;
            row.HoraFin = t2;
            row.D1 = this.Semana[1];
            row.D2 = this.Semana[2];
            row.D3 = this.Semana[3];
            row.D4 = this.Semana[4];
            row.D5 = this.Semana[5];
            row.D6 = this.Semana[6];
            row.D7 = this.Semana[7];
            ds.Semana.AddSemanaRow(row);
            return ds.Semana;
        }

        public static Boolean operator == (HoraSemana hs1, HoraSemana hs2)
        {
            // ReferenceEquals is used here because calling == would recurse into this operator.
            if (ReferenceEquals(hs1, hs2)) return true;
            if (ReferenceEquals(hs1, null) || ReferenceEquals(hs2, null)) return false;
            // Only entries 1 to 7 are compared. Times and the label are ignored, so slots with
            // different hours but the same day texts are equal.
            return (hs1.Semana[1] == hs2.Semana[1] &&
                hs1.Semana[2] == hs2.Semana[2] &&
                hs1.Semana[3] == hs2.Semana[3] &&
                hs1.Semana[4] == hs2.Semana[4] &&
                hs1.Semana[5] == hs2.Semana[5] &&
                hs1.Semana[6] == hs2.Semana[6] &&
                hs1.Semana[7] == hs2.Semana[7]);
        }

        public static Boolean operator != (HoraSemana hs1, HoraSemana hs2)
        {
            return !(hs1 == hs2);
        }

        public override bool Equals(object obj)
        {
            return this == (HoraSemana)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Starts with eight empty strings.
        /// </summary>
        public string[] Semana = new string[8] { "", "", "", "", "", "", "", "" };
    }
}
