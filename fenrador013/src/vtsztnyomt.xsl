<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/vtszkonyveles">
    <html>
      <head><title>VTSZ adatállomány</title></head>
      <body>
        <h3><xsl:value-of select="cegnev"/></h3>
        <p>Feladás: <xsl:value-of select="feladdatum"/>&#160;<xsl:value-of select="substring(feladido, 1, 8)"/>,
          <xsl:value-of select="felhasznalo"/> (<xsl:value-of select="program"/>&#160;<xsl:value-of select="verzio"/>)</p>
        <table border="1" cellspacing="0" cellpadding="3">
          <tr>
            <th>Bizonylatszám</th><th>Teljesítés</th><th>Adószám</th><th>Partner</th>
            <th>VTSZ</th><th>Mennyiség</th><th>Érték</th>
          </tr>
          <xsl:for-each select="bizonylatok/Bizonylat">
            <tr>
              <td><xsl:value-of select="bizonylatszam"/></td>
              <td><xsl:value-of select="tejldatum"/></td>
              <td><xsl:value-of select="adoszam"/></td>
              <td><xsl:value-of select="partnernev"/></td>
              <td><xsl:value-of select="vtsz"/></td>
              <td align="right"><xsl:value-of select="mennyiseg"/></td>
              <td align="right"><xsl:value-of select="ertek"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
