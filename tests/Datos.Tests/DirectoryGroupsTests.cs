/*
 * Runs DirectoryGroups against the live directory described below. A successful FillGroups must
 * load profile attributes, the OU path and the group names reached through one level of nesting; a
 * failed one must throw and leave the group list empty.
 */
using System;
using Xunit;

namespace Datos.Tests
{
    /// <summary>DirectoryGroups against the Samba AD DC that tests/run provisions on loopback:
    /// user ana (Ana Paz) in group Docentes, which is in group Personal.</summary>
    public class DirectoryGroupsTests
    {
        [Fact]
        public void FillGroups_autentica_carga_el_perfil_y_los_grupos_con_un_nivel_de_anidamiento()
        {
            var ad = new DirectoryGroups { User = "ana" };
            // The argument is the password for User; authentication and loading happen in this one
            // call.
            ad.FillGroups("Clave.Ana1");

            Assert.Equal("Ana", ad.Name);
            Assert.Equal("Paz", ad.Sn);
            Assert.Equal("ana@datos.test", ad.Mail);
            Assert.Equal("CN=Ana Paz,OU=Docencia,DC=datos,DC=test", ad.DistinguishedName);
            // The OU appears lower-cased ("docencia"), although the distinguished name holds
            // "Docencia".
            Assert.Equal(new[] { "docencia" }, ad.OUs.ToArray());
            Assert.Equal("0102030405", ad.Cedula);
            Assert.Equal("TC", ad.TiempoDedicacion);
            // Keys are upper-cased group names. PERSONAL appears only because Docentes is a member
            // of Personal, which is the single nesting level.
            Assert.Equal(new[] { "DOCENTES", "PERSONAL" }, ad.groupList.Keys);
            // The value keeps the group name's original casing, while the key is upper-case.
            Assert.Equal("Docentes", ad.groupList["DOCENTES"]);
        }

        [Fact]
        public void FillGroups_falla_con_clave_incorrecta()
        {
            var ad = new DirectoryGroups { User = "ana" };
            Assert.ThrowsAny<Exception>(() => ad.FillGroups("otra"));
            // groupList must be non-null and empty after the failed call; Assert.Empty would throw
            // on null.
            Assert.Empty(ad.groupList);
        }
    }
}
