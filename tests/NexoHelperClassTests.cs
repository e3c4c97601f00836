/*
 * Tests logging in through the static NexoHelperClass, each time on a newly named database. The
 * shared xUnit collection keeps these tests from running in parallel with other tests that use the
 * same static sphere.
 */
using System;
using Xunit;
using Nexo = NexoHelperClass.Core.NexoHelperClass;

namespace i_ImpKlExlNexo.Tests
{
    [Collection("Sfera nexo")]
    public class NexoHelperClassTests
    {
        [Fact]
        public void Zalogowany_operator_uruchamia_sfere()
        {
            bool zalogowany = Nexo.UruchomSfere("serwer", "Baza_" + Guid.NewGuid().ToString("N"), true, "", "", "Szef", "");

            Assert.True(zalogowany);
            Assert.True(Nexo.CzySferaUruchomiona());
            Assert.NotNull(Nexo.Sfera);
            Assert.Equal("Szef", Nexo.Sfera.Operator.Nazwa);
        }

        [Fact]
        public void Pusta_nazwa_operatora_nie_uruchamia_sfery()
        {
            Nexo.UruchomSfere("serwer", "Baza_" + Guid.NewGuid().ToString("N"), true, "", "", "Szef", "");

            // This call runs after a successful login, so the asserts show that a failed login
            // also clears the earlier sphere.
            bool zalogowany = Nexo.UruchomSfere("serwer", "Baza_" + Guid.NewGuid().ToString("N"), false, "sa", "haslo", "", "x");

            Assert.False(zalogowany);
            Assert.False(Nexo.CzySferaUruchomiona());
            Assert.Null(Nexo.Sfera);
        }
    }
}
