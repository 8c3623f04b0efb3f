<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/books">
    <titles>
      <xsl:for-each select="book">
        <title year="{@year}"><xsl:value-of select="title"/> (<xsl:value-of select="author"/>)</title>
      </xsl:for-each>
    </titles>
  </xsl:template>
</xsl:stylesheet>
