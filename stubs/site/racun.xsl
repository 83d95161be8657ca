<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/Invoice/Racun">
    <html>
      <body>
        <h1>Račun <xsl:value-of select="Stevilka" /></h1>
        <p>Datum: <xsl:value-of select="Datum" /></p>
        <p>Kupec: <xsl:value-of select="Kupec" /></p>
        <table border="1">
          <xsl:for-each select="Postavka">
            <tr><td><xsl:value-of select="Opis" /></td><td><xsl:value-of select="Znesek" /></td></tr>
          </xsl:for-each>
        </table>
        <p>Skupaj: <xsl:value-of select="Skupaj" /></p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
